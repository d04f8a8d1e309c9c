/*
 * Makes a UI Text pulse its alpha toward minAlpha and back in an endless LeanTween ping-pong loop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlowAlpha: MonoBehaviour {
    
    [SerializeField]
    private float minAlpha = 0.3f;
    [SerializeField]
    private float duration = 1.5f;
    
    private void Start()
    {
        var textGlow = GetComponent<Text>();
        // With no Text component present, Start does nothing and no tween is created.
        if( textGlow != null ){
            LeanTween.alphaText(gameObject.GetComponent<RectTransform>(), minAlpha, duration).setLoopPingPong();    
            return;
        }
        
    }    
}

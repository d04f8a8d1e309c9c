using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Description of Clickable
/// Control implementation of button for easy events, sounds and extern controls
/// </summary>
public class Clickable : Button
{
    /// <summary>
    /// If the interactivity of a button is controled by here,
    /// the external interactible property should be false for not comparing.
    /// If fully controlled from outside this should be false.
    /// </summary>
    public bool isDisabled;
    protected override void Awake()
    {
        base.Awake();
        // The listener is added before OnAwake, so subclasses can rely on OnClick being wired.
        onClick.AddListener(OnClick);
        OnAwake();
    }

    protected virtual void OnAwake(){ }

    public virtual void OnClick() { }

    public virtual void Enable()
    {
        isDisabled = false;
    }

    public virtual void Disable()
    {
        isDisabled = true;
    }
}

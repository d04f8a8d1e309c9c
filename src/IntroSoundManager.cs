/*
 * Plays the intro's sound effects from assigned AudioSources; the crowd sound starts silent and
 * then fades up.
 */
using UnityEngine;

public class IntroSoundManager : MonoBehaviour {

    public AudioSource Crowd;
    public AudioSource Button;
    public AudioSource Enter;

    public void PlayFXButton()
    {
        Button.Play();
    }

    public void PlayFXEnter()
    {
        Enter.Play();
    }

    public void PlayFXCrowd()
    {
        Crowd.Play();

        Crowd.volume = 0.0f;
        // Tweens the volume from 0 to 1 over 5 seconds with an elastic ease, and
        // crowdVolUpCallback applies each value.
        LeanTween.value(gameObject, crowdVolUpCallback, 0f, 1f, 5f).setEase(LeanTweenType.easeOutElastic);
    }

    private void crowdVolUpCallback(float val)
    {
        Crowd.volume = val;
    }

    public void StopFXCrowd()
    {
    }
}

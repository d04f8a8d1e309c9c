/*
 * Plays sound effects on a pool of AudioSources and runs a two-stage fade: the landing track fades
 * out, then the background music and crowd fade in. The two stages share tlerp, which goes back to
 * 0 between them. SoundButton switches mute on and off by zeroing volumes or restoring them. While
 * muted, LandingFadeOut does not start the fade.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private bool landingFadeOut, bgmFadeIn, isMuted;
    private float tlerp, lerpSpeed;

    [Header("Sound Clips")]
    public AudioClip button;
    public AudioClip postHit;
    public AudioClip score;
    public AudioClip goal;
    public AudioClip miss;
    public AudioClip perfect;
    public AudioClip slide;
    [Header("Audio Sources")]
    public AudioSource bgm;
    public AudioSource crowd;
    public AudioSource landing;
    public AudioSource[] soundFX;

    void Start()
    {
        lerpSpeed = 1.5f;
        isMuted = false;
        crowd.gameObject.SetActive(false);
        crowd.volume = 0f;
        bgm.volume = 0f;
        landing.volume = 0.25f;
    }

    void Update()
    {
        // While muted the fades wait, so they write no volume; unmuting lets them go on.
        if (landingFadeOut && !isMuted)
        {
            // At lerpSpeed 1.5, tlerp passes 1 after about 0.67 seconds, and the landing volume
            // falls from 0.25 to 0.
            tlerp += Time.deltaTime * lerpSpeed;
            landing.volume = Mathf.Lerp(0.25f, 0f, tlerp);
            if (tlerp > 1f)
            {
                landingFadeOut = false;
                bgmFadeIn = true;
                landing.gameObject.SetActive(false);
                tlerp = 0f;
            }
        }

        if (bgmFadeIn && !isMuted)
        {
            // This stage runs at twice the speed, so it takes about 0.33 seconds.
            tlerp += Time.deltaTime * lerpSpeed * 2f;
            // The crowd source is inactive from Start until here.
            crowd.gameObject.SetActive(true);
            if (tlerp <= 1f)
            {
                bgm.volume = Mathf.Lerp(0f, 0.25f, tlerp);
                crowd.volume = Mathf.Lerp(0f, 1f, tlerp);
            }
            else
            {
                // tlerp overshoots 1 on the last frame, so the final volumes are set directly.
                bgm.volume = 0.25f;
                crowd.volume = 1f;
                bgmFadeIn = false;
            }
        }
    }

    public void PlayFX(AudioClip clip)
    {
        // The first idle source plays the clip. If every source is busy, the clip goes to source 0
        // once the third source (cnt 2) is reached. With three busy sources, cnt goes 0, 1, 2 and
        // source 0 plays. With two or fewer busy sources, nothing plays.
        int cnt = 0;
        foreach (AudioSource fx in soundFX)
        {
            if(!fx.isPlaying)
            {
                fx.PlayOneShot(clip);
                break;
            }
            else if(cnt > 1 && soundFX[soundFX.Length-1].isPlaying)
            {
                soundFX[0].PlayOneShot(clip);
                break;
            }
            cnt++;
        }
    }

    public void LandingFadeOut()
    {
        if(!isMuted)
            landingFadeOut = true;
    }

    public void SoundButton(bool isEndingButton)
    {
        if (!isMuted)
        {
            crowd.volume = bgm.volume = landing.volume = 0f;
            foreach (AudioSource fx in soundFX)
            {
                fx.volume = 0f;
            }
        }
        else
        {
            // On unmute the ending button brings back the music, and any other button brings back
            // the landing track.
            if(isEndingButton)
            {
                bgm.volume = 0.25f;
            }
            else
            {
                landing.volume = 0.25f;
            }
            crowd.volume = 1f;
            foreach (AudioSource fx in soundFX)
            {
                fx.volume = 1f;
            }
        }
        isMuted = !isMuted;
    }

    public bool IsMuted
    {
        get { return isMuted; }
    }

    public void PauseBGM()
    {
        bgm.Pause();
        crowd.Pause();
    }

    public void ResumeBGM()
    {
        bgm.UnPause();
        crowd.UnPause();
    }
}

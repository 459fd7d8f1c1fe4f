using UnityEngine;
using MoreMountains.CorgiEngine;

public class MISSoundManager : SoundManager
{
    public static MISSoundManager I;
    public AudioClip crystalSFX;
    public AudioClip allCrystalSFX;

    // Use this for initialization
    void Start()
    {
        I = this;
    }

    public void UpdateSoundVol(float value)
    {
        MusicVolume = value;
        _backgroundMusic.volume = MusicVolume;
    }

    public void PlayCrystalSound()
    {
        AudioClip c;
        // CollectCrystal counts the crystal before calling this, so the 24th pickup already plays
        // allCrystalSFX.
        if (CrystalManager.I.AllCrystalsCollected())
        {
            c = allCrystalSFX;
        }
        else
        {
            c = crystalSFX;
        }
        PlaySound(c, transform.position, false);
    }

    public void FadeOutBGMusic () {
        if(!_backgroundMusic.isPlaying) return;
        StartCoroutine(FadeOut());
    }

    private System.Collections.IEnumerator FadeOut()
    {
        float t = 1;
        float startVolume = _backgroundMusic.volume;
        while(t > 0){
            
            // t falls by 0.8 per second, so the fade takes about 1.25 s; Lerp clamps the last
            // negative t to zero volume.
            t -= 0.8f * Time.deltaTime;
            _backgroundMusic.volume = Mathf.Lerp(0, startVolume, t);
            yield return null;
        }
        _backgroundMusic.Stop();
        // The start volume is restored after stopping, so the next track does not start silent.
        _backgroundMusic.volume = startVolume;
    }
}

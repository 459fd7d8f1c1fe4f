/*
 * Slider handler that drives the SFX or music mixer volume and keeps the last linear value in
 * statics, restoring the slider from them when enabled.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class VolumeSlider : MonoBehaviour
{
    public bool isSfx;
    public UnityEngine.Audio.AudioMixer mixer;
    public static float SFX_vol = 1;
    public static float MUSIC_vol = 1;

    // Use this for initialization
    void Start()
    {
        
    }
     
    public void UpdateVol(float value)
    {
        if(isSfx) {
            SFX_vol = value;
            // Linear 0 to 1 becomes decibels: 1 gives 0 dB and 0.5 about -6 dB.
            mixer.SetFloat("SfxVol", Mathf.Log10(value) * 20);
        } else {
            print("Update value " + value);
            MUSIC_vol = value;
            mixer.SetFloat("MusicVol", Mathf.Log10(value) * 20);
        }
    }

    void OnEnable() {
        
        if(isSfx) {
            GetComponent<Slider>().normalizedValue = SFX_vol;
        } else {
            GetComponent<Slider>().normalizedValue = MUSIC_vol;
        }
    }
}

/*
 * Plays background music through the engine's SoundManager as an intro clip followed by a loop
 * clip, on an AudioSource it adds to itself. StopMusic relies on _source, which is only assigned
 * once PlayMusicLoop has begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.CorgiEngine;

public class MISBackgroundMusic : MonoBehaviour
{
    public static MISBackgroundMusic I;

    public AudioClip clipIntro;
    public AudioClip clipLoop;

    protected AudioSource _source;

    public float _duration;

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        StartCoroutine(PlayMusicLoop());

    }

    IEnumerator PlayMusicLoop()
    {
        _source = gameObject.AddComponent<AudioSource>();
        _duration = clipIntro.length;
        _source.clip = clipIntro;

        yield return new WaitForSeconds(0.5f);
        SoundManager.Instance.PlayBackgroundMusic(_source);

        // The intro's length is waited in unscaled time, while the first 0.5 second wait follows
        // the time scale.
        yield return new WaitForSecondsRealtime(_duration);
        _source.clip = clipLoop;
        SoundManager.Instance.PlayBackgroundMusic(_source);
    }

    public void StopMusic()
    {
        _source.Stop();
    }
}

/*
 * Holds four audio sources and two clip lists, and publishes the last-awoken instance as obj. The
 * play methods pick a clip by index, set the volume and start the matching source, so a clip index
 * outside its list throws.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager obj;
    public AudioSource bgmSource, source1, source3, bikeSource;
    public AudioClip[] source1Clips, source3Clips;

    void Awake()
    {
        obj = this;
    }

    public void StopBgM()
    {
        bgmSource.Stop();
    }

    public void PlaySource1Clip(int clip, float volume)
    {
        Play(source1, source1Clips[clip], volume);
    }

    public void PlaySource3Clip(int clip, float volume, string text)
    {
        Play(source3, source3Clips[clip], volume);
    }

    public void stopBikeSound()
    {
        bikeSource.Stop();
    }

    void Play(AudioSource source, AudioClip clip, float volume)
    {
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }
}

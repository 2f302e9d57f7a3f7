using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Plays the clip once at that volume.
    /// </summary>
    public void Play(AudioClip clip, float volume = 1f)
    {
        GetComponent<AudioSource>().PlayOneShot(clip, volume);
    }
}

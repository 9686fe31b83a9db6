using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioSource audioSource;
    /// <summary>
    /// One clip per AudioName, in the enum's order.
    /// </summary>
    public AudioClip[] clips;

    public void PlayAudio(AudioName audioName)
    {
        audioSource.PlayOneShot(clips[(int)audioName]);
    }
}

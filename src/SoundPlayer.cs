/*
 * Singleton sound-effect player. Play fires one-shots on the attached AudioSource scaled by
 * MSound.volume, while PlayAtPoint uses Unity's positional one-shot at a world point.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;
    private AudioSource au;

    private void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        // The source is fetched in Start, so a Play call made before this object starts finds no
        // AudioSource yet.
        au = GetComponent<AudioSource>();
        au.playOnAwake = false;
    }

    void Update ()
    {
        
    }

    public void Play(AudioClip clip)
    {
        au.PlayOneShot(clip, MSound.volume);
    }

    public void Play(AudioClip clip, float volume)
    {
        au.PlayOneShot(clip, volume * MSound.volume);
    }

    public void PlayAtPoint(AudioClip clip, Vector3 point)
    {
        // This overload plays at full volume, without the MSound.volume scaling the other
        // overloads apply.
        AudioSource.PlayClipAtPoint(clip, point);
    }

    public void PlayAtPoint(AudioClip clip, float volume, Vector3 point)
    {
        AudioSource.PlayClipAtPoint(clip, point, volume * MSound.volume);
    }
}

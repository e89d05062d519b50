/*
 * Plays the game's one-shot sound effects through a single 2D AudioSource and exposes itself
 * through the static Instance, which is set by whichever copy wakes last.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundsManager : MonoBehaviour
{
    AudioSource audioSource;
    [SerializeField] private AudioClip bottleHit1, bottleHit2, bottleThrow, win;
    public static SoundsManager Instance;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.spatialBlend = 0;
        audioSource.playOnAwake = false;
        audioSource.volume = 1;
        audioSource.loop = false;
        Instance = this;
    }

    public void PlayHit()
    {
        // Integer Range excludes the top, so index is 0 or 1 and each hit clip plays about half
        // the time.
        var index = Random.Range(0, 2);
        audioSource.PlayOneShot(index < 1 ? bottleHit1 : bottleHit2);
    }

    public void PlayThrow()
    {
        audioSource.PlayOneShot(bottleThrow);
    }
    public void PlayWin()
    {
        audioSource.PlayOneShot(win);
    }

    public void StopPlay()
    {
        audioSource.Stop();
    }

    public bool IsPlaying()
    {
        return audioSource.isPlaying;
    }
}

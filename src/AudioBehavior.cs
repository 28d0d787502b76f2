/*
 * Base component that plays random clips through the AudioSource on its own object, which is
 * cached in Awake, so overrides of Awake must call the base first. The coroutine helper waits,
 * plays, and then calls back so the caller can start the next round.
 */
using System.Collections;
using UnityEngine;

public class AudioBehavior : MonoBehaviour
{
    private AudioSource _audioSource;

    public virtual void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    protected AudioClip GetRandomAudioClip(AudioClip[] audioClips)
    {
        var randomIndex = Random.Range(0, audioClips.Length);
        return audioClips[randomIndex];
    }

    protected void PlayOneShotRandomAudioClip(AudioClip[] audioClips, bool forcePlay = false)
    {
        if (_audioSource.isPlaying && !forcePlay)
        {
            return;
        }
        var clip = GetRandomAudioClip(audioClips);
        _audioSource.PlayOneShot(clip);
    }

    protected IEnumerator PlayLoopCorutine(int min, int max, bool canPlay, AudioClip[] clips, System.Action repeatAction, bool forcePlay = false)
    {
        // Integer Range excludes max, so min 2 and max 5 waits 2, 3 or 4 seconds.
        int seconds = UnityEngine.Random.Range(min, max);
        yield return new WaitForSeconds(seconds);
        if (canPlay)
        {
            PlayOneShotRandomAudioClip(clips, forcePlay);
            repeatAction.Invoke();
        }
    }

    protected void StopAudioClip()
    {
        _audioSource.Stop();
    }
}

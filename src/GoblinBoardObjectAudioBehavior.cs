/*
 * Plays a goblin board object's sounds: a walking loop started through the inherited
 * PlayLoopCorutine, and one-shot pursuit and look-around clips. Awake sets _isWalking true, and
 * either one-shot sets it false. Nothing here sets it back, so any walking loop started after that
 * receives false.
 */
using UnityEngine;

public class GoblinBoardObjectAudioBehavior : AudioBehavior
{
    public AudioClip[] walkingAudioClips;
    public AudioClip[] pursuitAudioClips;
    public AudioClip[] lookAroundAudioClips;

    private bool _isWalking;

    public int minWalkingRange = 5;
    public int maxWalkingRange = 10;

    public override void Awake()
    {
        base.Awake();
        _isWalking = true;
    }

    public void PlayRandomWalkingLoop()
    {
        StartCoroutine(PlayLoopCorutine(minWalkingRange,
                                        maxWalkingRange,
                                        _isWalking,
                                        walkingAudioClips,
                                        PlayRandomWalkingLoop,
                                        false));
    }

    public void PlayPursuit()
    {
        _isWalking = false;
        // The current clip is stopped first so the pursuit sound does not play over it;
        // PlayLookAround skips this step.
        StopAudioClip();
        PlayOneShotRandomAudioClip(pursuitAudioClips, false);
    }

    public void PlayLookAround()
    {
        _isWalking = false;
        PlayOneShotRandomAudioClip(lookAroundAudioClips, false);
    }
}

using UnityEngine;

/// <summary>
/// Watchman footsteps loop on a random delay between the min and max range and reschedule
/// themselves.
/// </summary>
public class WatchmanBoardObjectAudioBehavior : AudioBehavior
{
    public AudioClip[] walkingAudioClips;

    public int minWalkingRange = 5;
    public int maxWalkingRange = 10;

    public void PlayRandomWalkingLoop()
    {
        StartCoroutine(PlayLoopCorutine(minWalkingRange,
                                        maxWalkingRange,
                                        true,
                                        walkingAudioClips,
                                        PlayRandomWalkingLoop,
                                        false
            ));
    }
}

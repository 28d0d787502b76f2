using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Sound
{
    /// <summary>
    /// Wallman crawling sounds loop on a random delay between the min and max range and reschedule
    /// themselves.
    /// </summary>
    public class WallmanBoardObjectAudioBehaviour : AudioBehavior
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
}

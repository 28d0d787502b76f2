using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Barrel
{
    /// <summary>
    /// Plays one of the explosion clips when the barrel blows up, over anything already playing.
    /// </summary>
    public class BarrelBoardObjectAudioBehavior : AudioBehavior
    {
        public AudioClip[] explosionAudioClips;

        public void Explode()
        {
            PlayOneShotRandomAudioClip(explosionAudioClips, true);
        }
    }
}

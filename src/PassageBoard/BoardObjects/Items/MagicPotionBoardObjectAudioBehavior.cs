/*
 * Plays the potion collect clip once through an AudioSource assigned in the inspector instead of
 * looked up.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Items
{
    public class MagicPotionBoardObjectAudioBehavior : MonoBehaviour
    {
        public AudioSource AudioSource;
        public AudioClip CollectClip;

        public void Collect()
        {
            AudioSource.PlayOneShot(CollectClip);
        }
    }
}

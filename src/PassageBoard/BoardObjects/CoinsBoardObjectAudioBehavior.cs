/*
 * Plays the coin-collect clip once through the AudioSource on the same GameObject, which Awake
 * caches. Collect therefore depends on Awake having run.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class CoinsBoardObjectAudioBehavior : MonoBehaviour
    {
        public AudioClip CollectClip;

        private AudioSource _audioSource;

        public void Awake()
        {
            _audioSource = GetComponent<AudioSource>();
        }

        public void Collect()
        {
            _audioSource.PlayOneShot(CollectClip);
        }
    }
}

/*
 * Plays key-pickup clips through the first AudioSource found on this object or its children,
 * cached in Awake. It has one clip for portal keys, and exit keys get a separate clip when the key
 * is the final one.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class KeyBoardObjectAudioBehavior : MonoBehaviour
    {
        private AudioSource _audioSource;

        public AudioClip ExitKeyClip;
        public AudioClip FinalExitKeyClip;
        public AudioClip PortalKeyClip;

        public void Awake()
        {
            _audioSource = GetComponentInChildren<AudioSource>();
        }

        /// <summary>
        /// A true finalKey plays FinalExitKeyClip instead of ExitKeyClip.
        /// </summary>
        public void CollectExitKey(bool finalKey)
        {
            if (finalKey)
            {
                _audioSource.PlayOneShot(FinalExitKeyClip); 
            }
            else
            {
                _audioSource.PlayOneShot(ExitKeyClip);
            }
        }

        public void CollectPortalKey()
        {
            _audioSource.PlayOneShot(PortalKeyClip); 
        }
    }
}

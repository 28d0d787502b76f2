/*
 * Drives the audio of a chain projectile. The bounce-back and close clips are played as one-shots
 * from an arrow-head audio source, which is first moved to the given position. A separate
 * flying-chain source is started, re-leveled and stopped by the caller. Its volume comes from
 * StripedProjectileAudioVolumeCalculator, using the chain's two ends and the listener position.
 */
using UnityEngine;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class ChainAudioBehavior : MonoBehaviour
    {
        /// <summary>
        /// Set to true once the bounce-back clip has played; nothing in this class clears it.
        /// </summary>
        public bool BounceBackPlayed { get; set; }

        public bool ClosePlayed { get; set; }

        public AudioClip BounceBackClip;
        public AudioClip CloseClip;

        public AudioSource ArrowHeadAudioSource;
        public AudioSource FlyingChainAudioSource;

        private Transform _arrowHeadTransform;

        void Start()
        {
            // The transform is cached here, so Start must run before PlayBounceBack or PlayClose
            // is called.
            _arrowHeadTransform = ArrowHeadAudioSource.transform;
        }

        #region Methods

        public void PlayBounceBack(Vector2 position)
        {
            SetArrowHeadPosition(position);
            ArrowHeadAudioSource.PlayOneShot(BounceBackClip);

            BounceBackPlayed = true;
        }

        public void PlayClose(Vector2 position)
        {
            SetArrowHeadPosition(position);
            ArrowHeadAudioSource.PlayOneShot(CloseClip);

            ClosePlayed = true;
        }

        public void StartPlayFlyingChain(Vector2 chainBeginPosition, Vector2 chainEndPosition, Vector2 listenerPosition)
        {
            FlyingChainAudioSource.Play();

            // Sets the volume right after Play, so the sound starts at the level for the current
            // chain ends.
            UpdatePlayFlyingChain(chainBeginPosition, chainEndPosition, listenerPosition);
        }

        public void UpdatePlayFlyingChain(Vector2 chainBeginPosition, Vector2 chainEndPosition, Vector2 listenerPosition)
        {
            float volume = StripedProjectileAudioVolumeCalculator.ConvertToVolume(chainBeginPosition, chainEndPosition, listenerPosition);

            FlyingChainAudioSource.volume = volume;
        }

        public void StopPlayFlyingChain()
        {
            FlyingChainAudioSource.Stop();
        }

        private void SetArrowHeadPosition(Vector2 position)
        {
            // Only x and y are replaced; the arrow head keeps its current z.
            _arrowHeadTransform.position = new Vector3(position.x, position.y, _arrowHeadTransform.position.z);
        }

        #endregion
    }
}

/*
 * Places and sets the volume of the two sounds of one beam. The end source is moved to the beam's
 * far end, while the stem source keeps its position. Both get the volume
 * StripedProjectileAudioVolumeCalculator derives from the beam's begin and end and the listener's
 * position. StartPlay plays both, then applies position and volume through the same path
 * UpdatePlay uses; StopPlay stops both.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public class LightningAudioBehavior : MonoBehaviour
    {
        public AudioSource LightningEndAudioSource;
        public AudioSource LightningStemAudioSource;

        /// <summary>
        /// Cached in Start; SetLightningEndPosition relies on it, so end positions can only be set
        /// after Start has run.
        /// </summary>
        private Transform _lightningEngTransform;

        private void Start()
        {
            _lightningEngTransform = LightningEndAudioSource.transform;
        }

        public void StartPlay(Vector2 lightningBeginPosition, Vector2 lightningEndPosition, Vector2 listenerPosition)
        {
            var volume = StripedProjectileAudioVolumeCalculator.ConvertToVolume(lightningBeginPosition, lightningEndPosition, listenerPosition);
            StartPlayLightningEnd(lightningEndPosition, volume);
            StartPlayLightningStem(volume);
        }

        public void UpdatePlay(Vector2 lightningBeginPosition, Vector2 lightningEndPosition, Vector2 listenerPosition)
        {
            var volume = StripedProjectileAudioVolumeCalculator.ConvertToVolume(lightningBeginPosition, lightningEndPosition, listenerPosition);
            UpdatePlayLightningEnd(lightningEndPosition, volume);
            UpdatePlayLightningStem(volume);
        }

        public void StopPlay()
        {
            StopPlayLightningEnd();
            StopPlayLightningStem();
        }

        public void StartPlayLightningEnd(Vector2 position, float volume)
        {
            LightningEndAudioSource.Play();
            // Position and volume are applied right after Play, so each start uses the current end
            // position and volume.
            UpdatePlayLightningEnd(position, volume);
        }

        public void UpdatePlayLightningEnd(Vector2 position, float volume)
        {
            SetLightningEndPosition(position);
            LightningEndAudioSource.volume = volume;
        }

        public void StopPlayLightningEnd()
        {
            LightningEndAudioSource.Stop();
        }

        public void StartPlayLightningStem(float volume)
        {
            LightningStemAudioSource.Play();
            UpdatePlayLightningStem(volume);
        }

        public void UpdatePlayLightningStem(float volume)
        {
            LightningStemAudioSource.volume = volume;
        }

        public void StopPlayLightningStem()
        {
            LightningStemAudioSource.Stop();
        }

        private void SetLightningEndPosition(Vector2 position)
        {
            // Keeps the source's own z, so only its board-plane position changes.
            _lightningEngTransform.position = new Vector3(position.x, position.y, _lightningEngTransform.position.z);
        }
    }
}

/*
 * Switches the gameplay audio mixer between mute, default and effect snapshots, and exposes itself
 * through the static Current once Start runs. Start reads the sound option and transitions
 * immediately to default or mute. Explosion, Teleportation and Death set flags and then blend
 * every active snapshot together. Mute and Default jump to a single snapshot without consulting
 * the flags.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections.Generic;

using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class GameplayAudioController : MonoBehaviour
    {
        public AudioMixer SoundMixer;
        public AudioMixerSnapshot MuteSnapshot;
        public AudioMixerSnapshot DefaultSnapshot;
        public AudioMixerSnapshot ExplosionSnapshot;
        public AudioMixerSnapshot TeleportationSnapshot;
        public AudioMixerSnapshot DeathSnapshot;

        /// <summary>
        /// Set in Start, so Current is null before any controller starts and afterwards points at
        /// the most recently started one.
        /// </summary>
        private static GameplayAudioController _current;

        private bool _defaultOn;
        private bool _explosionOn;
        private bool _teleportationOn;
        private bool _deathOn;

        private AudioMixerSnapshot[] _activeSnapshots;
        private float[] _activeSnapshotWeights;

        public static GameplayAudioController Current
        {
            get
            {
                return _current;
            }
        }

        private void Start()
        {
            _current = this;

            if (GameManager.Instance.Options.IsSound)
            {
                _defaultOn = true;
                Default(0f);
            }
            else
            {
                _defaultOn = false;
                Mute(0f);
            }
        }

        /// <summary>
        /// Effect flags stay set while muted; they are blended in again only on the next Explosion,
        /// Teleportation or Death call.
        /// </summary>
        public void Mute(float time)
        {
            _defaultOn = false;
            MuteSnapshot.TransitionTo(time);
        }

        public void Default(float time)
        {
            _defaultOn = true;
            DefaultSnapshot.TransitionTo(time);
        }

        public void Explosion(bool enable, float time)
        {
            _explosionOn = enable;
            TransitionToActiveSnapshots(time);
        }

        public void Teleportation(bool enable, float time)
        {
            _teleportationOn = enable;
            TransitionToActiveSnapshots(time);
        }

        public void Death(bool enable, float time)
        {
            _deathOn = enable;
            TransitionToActiveSnapshots(time);
        }

        private void TransitionToActiveSnapshots(float time)
        {
            RefreshActiveSnapshots();
            SoundMixer.TransitionToSnapshots(_activeSnapshots, _activeSnapshotWeights, time);
        }

        /// <summary>
        /// With sound on, each enabled effect adds its snapshot at weight 1 (explosion plus death
        /// gives two snapshots weighted 1 and 1), and with none enabled the default snapshot is
        /// used. With sound off only the mute snapshot is used, whatever the effect flags.
        /// </summary>
        private void RefreshActiveSnapshots()
        {
            List<AudioMixerSnapshot> activeSnapshots = new List<AudioMixerSnapshot>();
            List<float> activeSnapshotWeights = new List<float>();

            if (_defaultOn)
            {
                if (_explosionOn)
                {
                    activeSnapshots.Add(ExplosionSnapshot);
                    activeSnapshotWeights.Add(1f);
                }

                if (_teleportationOn)
                {
                    activeSnapshots.Add(TeleportationSnapshot);
                    activeSnapshotWeights.Add(1f);
                }

                if (_deathOn)
                {
                    activeSnapshots.Add(DeathSnapshot);
                    activeSnapshotWeights.Add(1f);
                }

                if (activeSnapshots.Count == 0)
                {
                    activeSnapshots.Add(DefaultSnapshot);
                    activeSnapshotWeights.Add(1f);
                }
            }
            else
            {
                activeSnapshots.Add(MuteSnapshot);
                activeSnapshotWeights.Add(1f);
            }

            // Stored as arrays because TransitionToSnapshots takes parallel snapshot and weight
            // arrays of equal length.
            _activeSnapshots = activeSnapshots.ToArray();
            _activeSnapshotWeights = activeSnapshotWeights.ToArray();
        }
    }
}

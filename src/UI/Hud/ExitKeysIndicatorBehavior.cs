/*
 * Plays HUD feedback when a main key is collected. While keys remain, it fires the KeyCollected
 * trigger and its particle effect; once none remain, it fires LastKeyCollected with the other
 * effect. The particle systems are cached in Awake, and the subscription lasts until OnDestroy.
 */
using UnityEngine;
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.UI.Hud
{
    public class ExitKeysIndicatorBehavior : MonoBehaviour
    {
        public Animator Animator;
        public GameObject KeyCollectedFx;
        private ParticleSystem _keyCollectedFxPs;
        public GameObject LastKeyCollectedFx;
        private ParticleSystem _lastKeyCollectedFxPs;

        public static ExitKeysIndicatorBehavior Current { get; private set; }

        private void Awake()
        {
            Current = this;
            _keyCollectedFxPs = KeyCollectedFx.GetComponent<ParticleSystem>();
            _lastKeyCollectedFxPs = LastKeyCollectedFx.GetComponent<ParticleSystem>();
            BoardStateEventAggregator.Instance.MainKeyCollected += Instance_MainKeyCollected;
        }

        private void OnDestroy()
        {
            BoardStateEventAggregator.Instance.MainKeyCollected -= Instance_MainKeyCollected;
        }

        void Instance_MainKeyCollected(object sender, MainKeyCollectedEventArgs e)
        {
            // A remaining count of zero or less is treated as the last key.
            if (e.RemainsToCollect > 0)
            {
                Animator.SetTrigger("KeyCollected");
                KeyCollectedFx.SetActive(true);
                // Stopping before Play restarts the burst from the beginning, even if an earlier
                // burst is still running.
                _keyCollectedFxPs.Stop();
                _keyCollectedFxPs.Play();
            }
            else
            {
                Animator.SetTrigger("LastKeyCollected");
                LastKeyCollectedFx.SetActive(true);
                _lastKeyCollectedFxPs.Stop();
                _lastKeyCollectedFxPs.Play();
            }
        }
    }
}

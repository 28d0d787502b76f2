/*
 * Shows an aura of two particle systems on upgraded board objects. RetrieveFromPoolAndAttach takes
 * the aura from the shared pool and parents it when the level is above 1, and returns it to the
 * pool when the level drops to 1 or below. SetUpgradeLevel maps the level to a fixed frame
 * position on both particle systems' texture sheet animation.
 */
using Passage.Assets.Scripts.Mathematics;
using Passage.Assets.Scripts.ObjectPooling;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class UpgradeAuraFxBehavior : MonoBehaviour
    {
        public GameObject AuraCw;
        public GameObject AuraCcw;

        private ParticleSystem _auraCwPs;
        private ParticleSystem _auraCcwPs;

        /// <summary>
        /// Start caches both ParticleSystems. SetUpgradeLevel relies on them.
        /// </summary>
        private void Start()
        {
            _auraCwPs = AuraCw.GetComponent<ParticleSystem>();
            _auraCcwPs = AuraCcw.GetComponent<ParticleSystem>();
        }

        public void SetUpgradeLevel(int level)
        {
            SetUpgradeLevel(_auraCwPs, level);
            SetUpgradeLevel(_auraCcwPs, level);
        }

        private void SetUpgradeLevel(ParticleSystem ps, float level)
        {
            // Mapping example: level 2 gives 1, then 0.5, then 0.125. Level 5 gives 4, then 3.5,
            // then 0.875. Level 1 gives 0, which is clamped to 1, so it shares 0.125 with level 2.
            // Results are 0.125, 0.375, 0.625 or 0.875.
            level--;
            level = Mathf.Clamp(level, 1, 4);
            level -= 0.5f;
            level /= 4f;
            // The module is a struct wrapper over the particle system, so setting frameOverTime on
            // this copy changes the system itself.
            ParticleSystem.TextureSheetAnimationModule tempModule = ps.textureSheetAnimation;
            // A constant curve keeps every particle on one sheet position instead of animating
            // through frames.
            tempModule.frameOverTime = new ParticleSystem.MinMaxCurve(level);
        }

        public static void RetrieveFromPoolAndAttach(Transform parentTransform, ref UpgradeAuraFxBehavior upgradeAuraFxBehavior, int level)
        {
            // The ref parameter lets the caller's field track whether an aura is attached.
            if (level > 1)
            {
                // An aura that is already attached is left as it is, including its level. A level
                // change among values above 1 does not update it here.
                if (upgradeAuraFxBehavior == null)
                {
                    upgradeAuraFxBehavior = Pools.Instance.Get(PoolFeedBehavior.Current.UpgradeAuraFxPrefab)
                                          .Retrieve<UpgradeAuraFxBehavior>(
                                              go =>
                                              {
                                                  go.transform.SetParent(parentTransform);
                                                  // Zeroing the local position after parenting centres
                                                  // the aura on the parent.
                                                  go.transform.localPosition = Vector3.zero;
                                              });
                    upgradeAuraFxBehavior.SetUpgradeLevel(level);
                }
            }
            else
            {
                if (upgradeAuraFxBehavior != null)
                {
                    // Returned to the same pool it came from, and the caller's reference is
                    // cleared so a later call can retrieve a new aura.
                    Pools.Instance.Get(PoolFeedBehavior.Current.UpgradeAuraFxPrefab)
                                  .Return(upgradeAuraFxBehavior.gameObject);
                    upgradeAuraFxBehavior = null;
                }
            }
        }
    }
}

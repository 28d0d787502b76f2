/*
 * Projectile effect whose optional Glow child is shown on Reset and hidden on Splash. Both do
 * nothing when Glow is unassigned.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class FireballFxBehavior : ProjectileFxBehavior
    {
        public GameObject Glow;

        public override void Reset()
        {
            if (ObjectSafety.IsObject(Glow))
            {
                Glow.SetActive(true);
            }
        }

        public override void Splash()
        {
            if (ObjectSafety.IsObject(Glow))
            {
                Glow.SetActive(false);
            }
        }
    }
}

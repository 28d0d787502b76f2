/*
 * Shows or hides a shuriken projectile's visuals. Reset turns the shuriken and glow objects back
 * on and Splash turns both off. Either object may be unassigned, in which case it is skipped.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{                   
    public class ShurikenFxBehavior : ProjectileFxBehavior
    {
        public GameObject Shuriken; 
        public GameObject Glow;

        public override void Reset()
        {
            if(Shuriken != null)
            {
                Shuriken.SetActive(true);
            }

            if (Glow != null)
            {
                Glow.SetActive(true);
            }
        }

        public override void Splash()
        {
            if (Shuriken != null)
            {
                Shuriken.SetActive(false);
            }

            if (Glow != null)
            {
                Glow.SetActive(false);
            }
        }
    }
}

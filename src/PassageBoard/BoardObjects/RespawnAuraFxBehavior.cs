/*
 * Stops the aura's particle system from looping, so it ends after its current cycle instead of
 * restarting.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class RespawnAuraFxBehavior : MonoBehaviour
    {
        public ParticleSystem Aura;

        public void DisableAura()
        {
            ParticleSystem.MainModule main = Aura.main;
            main.loop = false;
        }
    }
}

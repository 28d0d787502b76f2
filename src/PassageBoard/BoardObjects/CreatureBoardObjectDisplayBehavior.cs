/*
 * Drives a creature's Animator and spawns its effects. Movement calls set the SpeedLevel and
 * ContinuousMove parameters, facing calls set BaseDirectionIndex, and a forced stop drops to speed
 * level 0 before firing the ForcedStop trigger. ShowDeath turns the creature to face down, fires a
 * death trigger chosen by death type, spawns the death prefab as a child, and stops the trail
 * emitter when one is assigned.
 */
using System.Collections;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class CreatureBoardObjectDisplayBehavior : MonoBehaviour
    {
        public GameObject DeathFxPrefab;

        public Animator Animator;

        public ParticleTrailHandleBehavior TrailHandle;

        public void SetIdleSpeedLevel()
        {
            SetSpeedLevel(0);
        }

        public void SetSpeedLevel(int speedLevel)
        {
            Animator.SetInteger("SpeedLevel", speedLevel);
            Animator.SetBool("ContinuousMove", true);
        }

        public void SetFacingDirectionWithForcedStop(IFacingDirection facingDirection)
        {
            SetFacingDirection(facingDirection);
            SetForcedStop();
        }

        public void SetFacingDirection(IFacingDirection facingDirection)
        {
            // Integer division halves the direction index, so indices 4 and 5 both become base
            // index 2.
            int baseDirectionIndex = facingDirection.GetValueAsDirectionIndex() / 2;
            Animator.SetInteger("BaseDirectionIndex", baseDirectionIndex);
        }

        public void SetForcedStop()
        {
            SetIdleSpeedLevel();
            Animator.SetTrigger("ForcedStop");
        }

        public void ShowDeath(DeathType deathType)
        {
            // Facing is reset to down before the trigger fires, so both death animations start
            // from the same base direction.
            SetFacingDirection(new FacingDirection(Vector2.down));

            // Death types outside the listed cases fire no trigger and spawn no effect; only the
            // facing change and the trail stop still happen.
            switch (deathType)
            {
                case DeathType.None:
                case DeathType.Default:
                    Animator.SetTrigger("DieByDefault");
                    ShowUniversalDeath();
                    break;
                case DeathType.DropIntoHole:
                    Animator.SetTrigger("DieByDropIntoHole");
                    ShowUniversalDeath();
                    break;                
            }

            if (TrailHandle != null)
            {
                TrailHandle.StopEmit();
            }
        }

        private IEnumerator ShowUniversalDeathWithDelayCoroutine(float delay, int lostEnergy)
        {
            yield return new WaitForSeconds(delay);
            ShowUniversalDeath();
        }

        private void ShowUniversalDeath()
        {
            var offset = new Vector3(0, 0.8192f, -3);
            SpawnFxPrefab(DeathFxPrefab, offset);
        }

        private void SpawnFxPrefab(GameObject fxPrefab, Vector3 offset)
        {
            if (fxPrefab != null)
            {
                var go = Instantiate(fxPrefab);

                // Parenting first and then setting localPosition makes the offset relative to the
                // creature, and the effect moves with it afterwards.
                go.transform.SetParent(transform);
                go.transform.localPosition = offset;
            }
        }
    }
}

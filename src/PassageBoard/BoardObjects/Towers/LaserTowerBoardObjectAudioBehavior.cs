/*
 * Plays the laser tower's sounds: Charge and Discharge fire one-shot clips on a shared source,
 * while Fire starts a separate loop that only Discharge stops, so each Fire needs a later
 * Discharge.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public class LaserTowerBoardObjectAudioBehavior : MonoBehaviour
    {
        public AudioSource GenericAudioSource;
        public AudioSource FireLoopAudioSource;

        public AudioClip ChargeClip;
        public AudioClip DischargeClip;    

        public void Charge()
        {
            GenericAudioSource.PlayOneShot(ChargeClip);
        }

        public void Fire()
        {
            FireLoopAudioSource.Play();
        }

        public void Discharge()
        {
            FireLoopAudioSource.Stop();

            GenericAudioSource.PlayOneShot(DischargeClip);
        }
    }
}

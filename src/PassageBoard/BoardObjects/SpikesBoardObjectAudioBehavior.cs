/*
 * Plays the slide-out and slide-in sounds for spikes as one-shots on an inspector-assigned
 * AudioSource.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class SpikesBoardObjectAudioBehavior : MonoBehaviour
    {
        public AudioSource AudioSource;
        public AudioClip SlideOutClip;
        public AudioClip SlideInClip;

        public void SlideOut()
        {
            // Being a one-shot, overlapping calls layer instead of cutting each other off.
            AudioSource.PlayOneShot(SlideOutClip);
        }

        public void SlideIn()
        {
            AudioSource.PlayOneShot(SlideInClip);
        }
    }
}

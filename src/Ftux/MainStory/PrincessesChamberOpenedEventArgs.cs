/*
 * Event data carrying the RectTransforms and Canvases of the wake-up and speed-up buttons when the
 * princesses' chamber opens.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class PrincessesChamberOpenedEventArgs :
        global::System.EventArgs
    {
        public PrincessesChamberOpenedEventArgs()
        {

        }

        public RectTransform WakeUpButtonTransform { get; set; }
        public Canvas WakeUpButtonCanvas { get; set; }
        public RectTransform SpeedUpButtonTransform { get; set; }
        public Canvas SpeedUpButtonCanvas { get; set; }
    }
}

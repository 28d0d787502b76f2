/*
 * Event data carrying the speed-up button's RectTransform and Canvas for the wake-up initiated
 * event.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class PrincessWakeUpInitiatedEventArgs :
        global::System.EventArgs
    {
        public PrincessWakeUpInitiatedEventArgs()
        {

        }

        public RectTransform SpeedUpButtonTransform { get; set; }
        public Canvas SpeedUpButtonCanvas { get; set; }
    }
}

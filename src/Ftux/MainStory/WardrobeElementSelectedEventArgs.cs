/*
 * Event data carrying the change button's RectTransform and Canvas when a wardrobe element is
 * selected.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class WardrobeElementSelectedEventArgs :
        global::System.EventArgs
    {
        public WardrobeElementSelectedEventArgs()
        {

        }

        public RectTransform ChangeButtonTransform { get; set; }
        public Canvas ChangeButtonCanvas { get; set; }
    }
}

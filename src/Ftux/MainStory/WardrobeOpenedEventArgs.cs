/*
 * Event data carrying the RectTransform and Canvas of the selected wardrobe element's button when
 * the wardrobe opens.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class WardrobeOpenedEventArgs :
        global::System.EventArgs
    {
        public WardrobeOpenedEventArgs()
        {

        }

        public RectTransform SelectedWardrobeElementButtonTransform { get; set; }
        public Canvas SelectedWardrobeElementButtonCanvas { get; set; }
    }
}

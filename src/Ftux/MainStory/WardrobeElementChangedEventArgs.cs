/*
 * Event data type with no properties, used only as a marker.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class WardrobeElementChangedEventArgs :
        global::System.EventArgs
    {
        public WardrobeElementChangedEventArgs()
        {

        }
    }
}

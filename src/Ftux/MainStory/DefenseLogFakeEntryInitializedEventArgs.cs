/*
 * Event data holding the transforms and canvases of the watch and revenge buttons, filled in by
 * MainStoryEventAggregator.RaiseDefenseLogFakeEntryInitialized.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class DefenseLogFakeEntryInitializedEventArgs :
        global::System.EventArgs
    {
        public DefenseLogFakeEntryInitializedEventArgs()
        {

        }

        public Transform WatchButtonTransform { get; set; }
        public Canvas WatchButtonCanvas { get; set; }
        public Transform RevengeButtonTransform { get; set; }
        public Canvas RevengeButtonCanvas { get; set; }
    }
}

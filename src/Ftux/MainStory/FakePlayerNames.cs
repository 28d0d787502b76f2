using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    /// <summary>
    /// Names for the tutorial's made-up opponents.
    /// </summary>
    public static class FakePlayerNames
    {
        private static readonly string[] Names =
        {
            "Rogue Fox", "Iron Badger", "Sly Raven", "Mossy Knight", "Quiet Wolf",
            "Copper Owl", "Lucky Hare", "Grim Heron", "Swift Otter", "Old Boar",
            "Red Finch", "Stone Crab", "Night Lynx", "Brave Mole", "Grey Stag",
            "Tiny Drake", "Wild Ferret", "Bold Magpie", "Dusty Toad", "Silver Elk"
        };

        private static readonly List<string> Remaining = new List<string>();

        /// <summary>
        /// A random name not given since the list was last used up, so names repeat only after
        /// all have been taken.
        /// </summary>
        public static string Take()
        {
            if (Remaining.Count == 0)
            {
                Remaining.AddRange(Names);
            }

            int index = Random.Range(0, Remaining.Count);
            string name = Remaining[index];
            Remaining.RemoveAt(index);
            return name;
        }
    }
}

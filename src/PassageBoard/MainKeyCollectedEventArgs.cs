using System;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// How many exit keys are collected so far and how many the level has.
    /// </summary>
    public class MainKeyCollectedEventArgs : EventArgs
    {
        public MainKeyCollectedEventArgs(int collected, int count)
        {
            Collected = collected;
            Count = count;
        }

        public int Collected { get; private set; }

        public int Count { get; private set; }

        public int RemainsToCollect
        {
            get { return Count - Collected; }
        }
    }
}

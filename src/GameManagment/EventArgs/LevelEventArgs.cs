/*
 * Event data that carries the level an event concerns.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;
namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelEventArgs : System.EventArgs
    {
        public LevelEventArgs(ILevel level)
        {
            Level = level;
        }

        public ILevel Level { get; private set; }
    }
}

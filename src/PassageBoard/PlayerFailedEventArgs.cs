using System;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Supplies arguments for a player failed recognized event.
    /// </summary>
    public class PlayerFailedEventArgs : EventArgs
    {
        #region Constructor

        /// <summary>
        /// Records whether the failure came from a player restart.
        /// </summary>
        public PlayerFailedEventArgs(bool failedDueToRestart)
        {
            FailedDueToRestart = failedDueToRestart;
        }

        #endregion
        
        #region Property Members

        public bool FailedDueToRestart { get; set; }

        #endregion        
    }
}

/*
 * Level-map input source that raises events requesting a map scroll, or selection of the previous
 * or next level.
 */
using System;

namespace Passage.Assets.Scripts.LevelBoard.Input
{
    public interface ILevelMapInput
    {
        event EventHandler<ScrollRequestedEventArgs> ScrollRequested;

        event EventHandler<SelectPreviousLevelRequestedEventArgs> SelectPreviousLevelRequested;

        event EventHandler<SelectNextLevelRequestedEventArgs> SelectNextLevelRequested;
    }
}

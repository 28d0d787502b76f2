/*
 * Carries no data; raising it requests selecting the next level.
 */
using System;

namespace Passage.Assets.Scripts.LevelBoard.Input
{
    public class SelectNextLevelRequestedEventArgs : EventArgs
    {
    }
}

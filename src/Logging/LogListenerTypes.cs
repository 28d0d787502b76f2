/*
 * Flag set of log outputs. All combines Console and ScreenLogger, and None selects neither.
 */
using System;

namespace Passage.Assets.Scripts.Logging
{
    [Flags]
    public enum LogListenerTypes
    {
        None = 0,
        Console = 1,
        ScreenLogger = 2,
        All = Console | ScreenLogger,
    }
}

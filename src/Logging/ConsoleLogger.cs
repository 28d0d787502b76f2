/*
 * Maps a log level onto the matching Unity console call, and sends exceptions to
 * Debug.LogException so their stack trace is kept.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Logging
{
    public static class ConsoleLogger
    {
        public static void Log(LogLevel logLevel, string message)
        {
            switch (logLevel)
            {
                // Trace has no call of its own and shares Debug.Log with Info; a level outside
                // these cases writes nothing.
                case LogLevel.Trace:
                case LogLevel.Info: 
                    Debug.Log(message);
                    break;
                case LogLevel.Warning: 
                    Debug.LogWarning(message);
                    break;
                case LogLevel.Error: 
                    Debug.LogError(message);
                    break;
            }
        }

        public static void Log(System.Exception exception)
        {
            Debug.LogException(exception);
        }
    }
}

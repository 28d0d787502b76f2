/*
 * Forwards messages to the registered ScreenLoggerBehavior only if one exists and is enabled, and
 * shows exceptions as errors with their full ToString text.
 */
using Passage.Assets.Scripts.Logging;

namespace Passage.Assets.Scripts
{
    public static class ScreenLogger
    {
        public static ScreenLoggerBehavior CurrentScreenLoggerBehavior { get; set; }

        public static void Log(System.Exception ex)
        {
            Log(LogLevel.Error, ex.ToString());
        }

        public static void Log(LogLevel logLevel, string message)
        {
            if (CurrentScreenLoggerBehavior != null && CurrentScreenLoggerBehavior.enabled)
            {
                CurrentScreenLoggerBehavior.AppendLog(message);
            }
        }
    }
}

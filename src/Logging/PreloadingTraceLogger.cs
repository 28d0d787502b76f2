/*
 * Writes trace messages tagged PreloadingTrace, with the seconds elapsed since Initialize, through
 * LogDispatcher's filters.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Logging
{
    public static class PreloadingTraceLogger
    {
        private const string LogMessagePattern = "PRELOADER-TRACE-LOG :: {0} :: {1}";

        private static float _initTime;

        public static void Initialize()
        {
            _initTime = Time.time;
        }

        public static void Log(string message)
        {
            float timeFromInit = Time.time - _initTime;
            // Initialize at 3.0 and log at 4.25 gives "PRELOADER-TRACE-LOG :: 1.25000 :: message";
            // without Initialize the start time is 0.
            LogDispatcher.Log(LogLevel.Trace, string.Format(LogMessagePattern, timeFromInit.ToString("F5"), message), LogTag.PreloadingTrace);
        }
    }
}

/*
 * Acts as the central logging gate. Each message passes a debug-build check, a minimum level and a
 * tag match against the current LoggerConfiguration. It then goes to the Unity console and to the
 * on-screen logger when their listener flags are set. The static constructor installs a default
 * configuration before first use, and Configure can swap it at any time. Exceptions skip the level
 * and tag checks.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.Logging
{
    public static class LogDispatcher
    {
        public const bool IsEnabled = true;

        /// <summary>
        /// The default allows Trace and above, console only, with timestamps, and tags LogAlways
        /// and PreloadingTrace; messages carrying only other tags, such as ObjectsPooling, are
        /// dropped until Configure is called.
        /// </summary>
        static LogDispatcher()
        {
            Configure(new LoggerConfiguration(
                LogLevel.Trace,
                LogListenerTypes.Console,
                true,
                LogTag.LogAlways,
                LogTag.PreloadingTrace));
        }

        private static LoggerConfiguration Configuration { get; set; }

        public static void Configure(LoggerConfiguration configuration)
        {
            Configuration = configuration;
        }

        public static void LogExcludingConsole(LogLevel logLevel, string message)
        {
            // Debug.isDebugBuild is false in release players, so nothing is logged there.
            if (!Debug.isDebugBuild)
            {
                return;
            }
            if (logLevel < Configuration.LogFromLevel)
            {
                return;
            }
            // Here the configuration, not the caller, must include ApplicationLogMessage. The
            // default one does not, and it has no ScreenLogger flag either, so under defaults this
            // call outputs nothing.
            if (!Configuration.HasOneOfTags(LogTag.ApplicationLogMessage))
            {
                return;
            }

            TryLogToScreenLogger(logLevel, message);
        }

        public static void Log(LogLevel logLevel, string message, params LogTag[] tags)
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }
            if (logLevel < Configuration.LogFromLevel)
            {
                return;
            }
            // A call with no tags passes an empty array, which never matches.
            if (!Configuration.HasOneOfTags(tags))
            {
                return;
            }
            if (Configuration.AppendTimestamp)
            {
                // At Time.time 12.5 the message becomes "T:12.50000 message", and both sinks get
                // the stamped text.
                message = "T:" + Time.time.ToString("F5") + " " + message;
            }

            TryLogToConsole(logLevel, message);
            TryLogToScreenLogger(logLevel, message);
        }

        public static void Log(System.Exception exception)
        {
            if (!Debug.isDebugBuild)
            {
                return;
            }

            TryLogToConsole(exception);
            TryLogToScreenLogger(exception);
        }

        private static void TryLogToConsole(LogLevel logLevel, string message)
        {
            if (Configuration.HasLogListenerType(LogListenerTypes.Console))
            {
                ConsoleLogger.Log(logLevel, message);
            }
        }

        private static void TryLogToConsole(System.Exception exception)
        {
            if (Configuration.HasLogListenerType(LogListenerTypes.Console))
            {
                ConsoleLogger.Log(exception);
            }
        }

        private static void TryLogToScreenLogger(LogLevel logLevel, string message)
        {
            if (Configuration.HasLogListenerType(LogListenerTypes.ScreenLogger))
            {
                ScreenLogger.Log(logLevel, message);
            }
        }

        private static void TryLogToScreenLogger(System.Exception exception)
        {
            if (Configuration.HasLogListenerType(LogListenerTypes.ScreenLogger))
            {
                ScreenLogger.Log(exception);
            }
        }
    }
}

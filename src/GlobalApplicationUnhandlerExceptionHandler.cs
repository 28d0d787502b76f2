/*
 * Subscribes once to Unity's log stream. Errors and exceptions go to analytics, and to the server
 * too once it is authenticated. Every message is also written to LogDispatcher outside the
 * console, with its type name prefixed.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Logging;
using UnityEngine;

namespace Passage.Assets.Scripts
{
    public static class GlobalApplicationUnhandlerExceptionHandler
    {
        private static bool _handlerAttached;

        public static void EnsureHandling()
        {
            // The flag keeps repeated calls from attaching the handler more than once.
            if (!_handlerAttached)
            {
                _handlerAttached = true;
                Application.logMessageReceived += Application_logMessageReceived;
            }
        }

        private static void Application_logMessageReceived(string condition, string stackTrace, LogType type)
        {
            if (type == LogType.Exception || type == LogType.Error)
            {
                if (GameManager.Instance.Server.IsAuthenticated)
                {
                    GameManager.Instance.Server.LogException(condition, stackTrace);
                }

                GameManager.Instance.Analytics.LogException(string.Format("{0} | {1}", condition, stackTrace));
            }

            // Plain logs are written at Info without a stack trace. Every other type, warnings
            // included, is written at Error with the stack trace.
            if (type == LogType.Log)
            {
                LogDispatcher.LogExcludingConsole(LogLevel.Info, type + " :: " + condition);
            }
            else
            {
                LogDispatcher.LogExcludingConsole(LogLevel.Error, type + " :: " + condition + Environment.NewLine + stackTrace);
            }
        }
    }
}

/*
 * Registers this on-screen log panel with ScreenLogger on Awake, where the last one awoken takes
 * over, and shows the newest message first.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts
{
    public class ScreenLoggerBehavior : MonoBehaviour
    {
        public Text LogText;

        private void Awake()
        {
            ScreenLogger.CurrentScreenLoggerBehavior = this;

            // Outside debug builds the text is hidden and cleared, so AppendLog does nothing.
            if (!Debug.isDebugBuild)
            {
                DISABLE();
            }
        }

        public void AppendLog(string message)
        {
            if (LogText != null)
            {
                string log = message + System.Environment.NewLine + LogText.text;
                // Prepending and then cutting at 8192 characters drops the oldest text from the
                // end.
                LogText.text = log.Substring(0, Mathf.Min(8192, log.Length));
            }
        }

        private void DISABLE()
        {
            LogText.enabled = false;
            LogText = null;
        }
    }
}

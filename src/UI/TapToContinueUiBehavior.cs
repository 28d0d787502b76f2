using System;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    /// <summary>
    /// Full-screen message that waits for a tap; the tap hides it and runs the callback.
    /// </summary>
    public class TapToContinueUiBehavior : UiBehaviour
    {
        public Text Message;

        private Action _callback;

        public override UiObjectType ObjectType
        {
            get { return UiObjectType.FullScreen; }
        }

        public void Setup(string message, Action callback)
        {
            Message.text = message;
            _callback = callback;
        }

        /// <summary>
        /// Wired to the full-screen button. The callback is taken before it runs, so a second tap
        /// does not run it again.
        /// </summary>
        public void Continue()
        {
            Action callback = _callback;
            _callback = null;
            Ui.HideUiObject(this);
            if (callback != null)
            {
                callback();
            }
        }
    }
}

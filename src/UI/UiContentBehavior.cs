/*
 * Base class for window content that forwards visibility calls to a host UI object and adds hooks
 * around them. Show and Hide pass through to the host and then run OnShow or OnHide, which report
 * the window's Name to analytics. Close goes through the UI manager instead and then runs OnClose.
 */
using Foundation.Databinding;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public abstract class UiContentBehavior : ObservableBehaviour, IUiContent
    {
        public abstract string Name { get; }

        public IUiObject Host { get; private set; }
        protected UiManager Ui { get { return UiManager.Instance; } }
        protected GameManager Game { get { return GameManager.Instance; } }

        /// <summary>
        /// Must be called before any visibility member, because each of them reads Host.
        /// </summary>
        public void SetHost(IUiObject host)
        {
            Host = host;
        }

        public bool IsVisible { get { return Host.IsVisible; } }
        public UiObjectType ObjectType { get { return Host.ObjectType; } }
        public IUiObject Parent { get { return Host.Parent; } }

        public void Show(IUiObject parent)
        {
            Host.Show(parent);
            OnShow();
        }

        public void ShowImmediate(IUiObject parent)
        {
            Host.ShowImmediate(parent);
            OnShow();
        }
        
        public void Hide()
        {
            Host.Hide();
            OnHide();
        }

        public void HideImmediate()
        {
            Host.HideImmediate();
            OnHide();
        }

        public virtual void Close()
        {
            Ui.HideUiObject(this);
            OnClose();
        }
        
        /// <summary>
        /// Overrides that want to keep the analytics events should call base, as the derived
        /// windows do.
        /// </summary>
        public virtual void OnShow()
        {
            Game.Analytics.ShowWindowEvent(Name);
        }

        public virtual void OnHide()
        {
            Game.Analytics.HideWindowEvent(Name);
        }
        
        public virtual void OnClose()
        {
        }
        
        public virtual void UiOpenDone()
        {
        }
    }
}

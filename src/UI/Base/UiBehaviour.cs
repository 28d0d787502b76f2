/*
 * Base component for UI panels. Showing a panel activates its game object, plays the open sound,
 * drives an optional Animator through its IsActive and Reset booleans, orders the panel among its
 * siblings by its object type, and subscribes to the controller B button. Hiding reverses this,
 * either at once or after a coroutine waits for the close animation to finish. The generic
 * subclass adds typed content, which is stored on every update and passed to FillContent only when
 * it is not null. On Start, every Button, Toggle and ScrollbarUiBehavior below the panel, inactive
 * ones included, gets a listener that plays a sound.
 */
using Foundation.Databinding;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Foundation;
using Assets.Scripts.UI;
using System;

namespace Passage.Assets.Scripts.UI.Base
{
    public abstract class UiBehaviour<T> : UiBehaviour
        where T : class
    {
        /// <summary>
        /// Hides the inherited Content member with a typed one, which can be set only through
        /// UpdateContent.
        /// </summary>
        public virtual new T Content { get; private set; }

        /// <summary>
        /// UpdateContent calls this only when the content is not null.
        /// </summary>
        protected abstract void FillContent(T content);

        public virtual void UpdateContent(T content)
        {
            // The content is stored even when it is null, so a null update clears Content without
            // calling FillContent.
            Content = content;
            if (Content != null)
            {
                FillContent(content);
            }
        }
    }

    public abstract class UiBehaviour : ObservableBehaviour, IUiObject
    {
        /// <summary>
        /// Animator state and parameter names used by show and hide; the animator controller on the
        /// panel must use the same names.
        /// </summary>
        private const string OpenTransitionName = "Open";
        private const string ClosedStateName = "Close";
        private const string AnimatorActiveParameterName = "IsActive";
        private const string AnimatorResetParameterName = "Reset";

        public abstract UiObjectType ObjectType { get; }
        public GameManager Game { get { return GameManager.Instance; } }
        public UiManager Ui { get { return UiManager.Instance; } }
        public LocalizationService Localization { get { return LocalizationService.Instance; } }

        /// <summary>
        /// Visibility comes from UiManager's bookkeeping, not from whether the game object is
        /// active.
        /// </summary>
        public bool IsVisible { get { return Ui.IsActive(this); } }

        /// <summary>
        /// When true, the controller B button does not close a modal panel.
        /// </summary>
        public bool DisableHideControl { get; set; }
        public IUiObject Parent { get; private set; }

        /// <summary>
        /// Sound listeners are added once, when Start runs, so children added after Start get no
        /// sound.
        /// </summary>
        public virtual void Start()
        {
            AddSoundToUi();
        }

        #region Show

        /// <summary>
        /// Shows with the open sound and animation; ShowImmediate skips the sound and sets the
        /// animator's Reset flag instead.
        /// </summary>
        public void Show(IUiObject parent)
        {
            Show(parent, true);
        }

        public void ShowImmediate(IUiObject parent)
        {
            Show(parent, false);
        }

        /// <summary>
        /// Parent is set before the panel is shown, so overrides called while showing already see
        /// the new parent.
        /// </summary>
        protected virtual void Show(IUiObject parent, bool showAnimation)
        {
            SetParent(parent);

            ShowWithoutSetParent(showAnimation);
        }

        private void ShowWithoutSetParent(bool showAnimation = true)
        {
            // The Animator is optional; without one, the panel simply appears when it is
            // activated.
            var anim = GetComponent<Animator>();
            gameObject.SetActive(true);
            PlayWindowOpen(showAnimation);

            if (anim != null)
            {
                if (!showAnimation)
                {
                    // Reset is set only for an immediate show, and Hide sets it back to false.
                    anim.SetBool(AnimatorResetParameterName, true);
                }

                // The animator sits on this same object, so this move to the last sibling is then
                // replaced by the index set below.
                anim.transform.SetAsLastSibling();
                anim.SetBool(AnimatorActiveParameterName, true);
            }

            // The enum value of ObjectType is used directly as the sibling index; for example, a
            // type whose value is 2 places the panel third among its siblings.
            gameObject.transform.SetSiblingIndex((int)ObjectType);

            if (ObjectType == UiObjectType.Modal)
            {
                // A modal always ends up last, so it draws above the other panels under the same
                // parent.
                gameObject.transform.SetAsLastSibling();
            }
            // Removed before it is added, so a repeated show without a hide keeps one handler.
            XBoxControllerManager.Instance.ButtonBPressed -= OnHide;
            XBoxControllerManager.Instance.ButtonBPressed += OnHide;
        }

        public virtual void SetParent(IUiObject parent)
        {
            Parent = parent;
        }

        public void CloseFromManager()
        {
            Ui.HideUiObject(this);
        }

        #endregion

        #region Hide

        public void Hide()
        {
            Hide(true);
        }

        public void HideImmediate()
        {
            Hide(false);
        }

        /// <summary>
        /// The close sound plays before the activity check, so an animated hide of an inactive
        /// panel still plays it.
        /// </summary>
        protected virtual void Hide(bool showAnimation)
        {
            PlayWindowHide(showAnimation);

            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            var anim = GetComponent<Animator>();

            if (anim != null)
            {
                // Reset is cleared on every hide of an active panel that has an animator, so only
                // the immediate show that set it sees it as true.
                anim.SetBool(AnimatorResetParameterName, false);
                if (showAnimation)
                {
                    anim.SetBool(AnimatorActiveParameterName, false);
                    // The object stays active while the close animation plays; the coroutine
                    // deactivates it later.
                    StartCoroutine(DisablePanelDeleyed(anim));
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
            // The B button handler is removed only when the panel was active in the hierarchy,
            // because of the early return above.
            XBoxControllerManager.Instance.ButtonBPressed -= OnHide;
        }

        #endregion

        /// <summary>
        /// Returns the first T found under testComponent, itself included, whose object name equals
        /// name exactly, or null when none matches; inactive children are not searched because no
        /// includeInactive flag is passed.
        /// </summary>
        public static T GetComponentInChildrenByName<T>(Component testComponent, string name)
            where T : UnityEngine.Object
        {
            T[] children = testComponent.GetComponentsInChildren<T>();

            foreach (var child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }

            return null;
        }

        /// <summary>
        /// Polls once per frame and stops in three cases: base layer 0 reaches the Close state with
        /// normalized time at least 1, IsActive is set true again, or the animator is disabled; the
        /// object is deactivated in the first and last cases only.
        /// </summary>
        private IEnumerator DisablePanelDeleyed(Animator anim)
        {
            var closedStateReached = false;
            var wantToClose = true;
            while (!closedStateReached && wantToClose && anim.isActiveAndEnabled)
            {
                var stateInfo = anim.GetCurrentAnimatorStateInfo(0);
                if (stateInfo.normalizedTime >= 1f)
                {
                    closedStateReached = stateInfo.IsName(ClosedStateName);
                }
                // A Show during the close animation sets IsActive back to true, which cancels the
                // pending deactivation.
                wantToClose = !anim.GetBool(AnimatorActiveParameterName);
                yield return new WaitForEndOfFrame();
            }
            if (wantToClose)
            {
                anim.gameObject.SetActive(false);
            }
        }

        #region UI animations

        protected virtual void PlayWindowOpen(bool showAnimation)
        {
            if (showAnimation)
            {
                SoundController.Instance.PlayWindowOpen();
            }
        }

        protected virtual void PlayWindowHide(bool showAnimation)
        {
            if (showAnimation)
            {
                SoundController.Instance.PlayWindowClose();
            }
        }

        protected virtual void UiOpenDone() { }

        /// <summary>
        /// Controller B handler: it closes the panel only if it is modal, visible to UiManager and
        /// not blocked by DisableHideControl, and it closes through UiManager rather than calling
        /// Hide directly.
        /// </summary>
        private void OnHide(object sender, EventArgs args)
        {
            if (ObjectType == UiObjectType.Modal && IsVisible && !DisableHideControl)
            {
                Ui.HideUiObject(this);
            }
        }

        #endregion

        #region Sound Controll

        void AddSoundToUi()
        {
            AddSoundToButtons();
            AddSoundToToggles();
            AddSoundToScrollbar();
        }

        void AddSoundToButtons()
        {
            // The true argument includes inactive children, so buttons on hidden sub-panels also
            // get the sound.
            var buttons = GetComponentsInChildren<Button>(true);
            if (buttons == null)
            {
                return;
            }

            foreach (var button in buttons)
            {
                AddSoundToButton(button);
            }
        }

        /// <summary>
        /// Subclasses can override this to give buttons a different sound or none.
        /// </summary>
        protected virtual void AddSoundToButton(Button button)
        {
            button.onClick.AddListener(SoundController.Instance.PlayButtonPress);
        }

        protected virtual void AddSoundToToggles()
        {
            var toggles = GetComponentsInChildren<Toggle>(true);
            if (toggles == null)
            {
                return;
            }

            foreach (var toggle in toggles)
            {
                // The lambda ignores the new value, so switching a toggle on or off plays the same
                // sound.
                toggle.onValueChanged.AddListener(x => SoundController.Instance.PlaySwitchToggle());
            }
        }

        protected virtual void AddSoundToScrollbar()
        {
            var scrollbars = GetComponentsInChildren<ScrollbarUiBehavior>(true);
            if (scrollbars == null)
            {
                return;
            }

            foreach (var scrollbar in scrollbars)
            {
                // Each binding update of a scrollbar plays the toggle sound.
                scrollbar.OnBindingUpdate += x => SoundController.Instance.PlaySwitchToggle();
            }
        }

        #endregion Sound controll
    }
}

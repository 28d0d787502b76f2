/*
 * Shows non-blocking tutorial cues built from four optional parts: message, animation, pointer and
 * push arrows. Awake publishes the instance as Current. Story items call a Show* helper, which
 * builds a NonBlockingCueConfiguration through the shared NonBlockingCueConfigurator and passes it
 * to ShowCue. ShowCue activates Body and applies each part in turn. Push arrows are created once
 * by SetupPushArrows and enabled per cue. Update then moves each active arrow to its pushable's
 * position while Body is active. The configurator reuses one static configuration, so a
 * configuration object stays meaningful only until the next Reset.
 */
using System;
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.AnimationCue;
using Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue.PushArrowCue;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Ftux.Executor.NonBlockingCue
{
    public class ExecutorFtuxNonBlockingCueBehavior : MonoBehaviour
    {
        /// <summary>
        /// Null until this Awake has run. If several instances exist, the last one to wake replaces
        /// the earlier ones.
        /// </summary>
        public static ExecutorFtuxNonBlockingCueBehavior Current { get; private set; }

        public Canvas SelfCanvas;
        public GameObject Body;
        public Text MessageText;
        public GameObject RestartButtonIcon;
        public GameObject MessagePanel;
        public FtuxAnimationCueBehavior AnimationCue;
        public FtuxPointerBehavior Pointer;
        public FtuxPushArrowBehavior PushArrowPrefab;

        /// <summary>
        /// One arrow per setup value, index-aligned with _pushCueConfigurationValues.
        /// </summary>
        private FtuxPushArrowBehavior[] _pushArrows;
        private Transform _pushArrowsContainer;
        /// <summary>
        /// Kept until the next cue that carries push values. SetPushCue returns early when a cue
        /// has none.
        /// </summary>
        private NonBlockingPushCueConfigurationValue[] _pushCueConfigurationValues;
        /// <summary>
        /// Cache for the UI pointer: the world point at the screen centre, recomputed only when the
        /// camera has moved.
        /// </summary>
        private Vector2 _uiPointerLastPointingPosition;
        private Vector3 _uiPointerLastCameraPosition;

        private void Awake()
        {
            Current = this;
        }

        private void Update()
        {
            // Hiding Body stops arrow refreshes, so pushables are not read while the cue is
            // hidden.
            if (Body.activeSelf)
            {
                UpdatePushArrows();
            }
        }

        public void SetupPushArrows(NonBlockingPushCueSetupValue[] pushCueSetupValues)
        {
            // Calling this again destroys the previous container, along with every arrow parented
            // to it.
            if (_pushArrowsContainer != null)
            {
                Destroy(_pushArrowsContainer.gameObject);
            }
            _pushArrowsContainer = new GameObject("FtuxPushArrowsContainer").GetComponent<Transform>();

            _pushArrows = new FtuxPushArrowBehavior[pushCueSetupValues.Length];
            for (int i = 0; i < _pushArrows.Length; i++)
            {
                var pushArrow = Instantiate(PushArrowPrefab);
                _pushArrows[i] = pushArrow;

                // Arrows start hidden. SetPushCue turns them on once a cue supplies values.
                pushArrow.GameObject.SetActive(false);

                var pushArrowTransform = pushArrow.transform;
                pushArrowTransform.SetParent(_pushArrowsContainer);
                // Resets scale after re-parenting so each arrow keeps the prefab's size.
                pushArrowTransform.localScale = Vector3.one;
            }

            for (int i = 0; i < pushCueSetupValues.Length; i++)
            {
                var pushCueSetupValue = pushCueSetupValues[i];

                var pushArrow = _pushArrows[i].GetComponent<FtuxPushArrowBehavior>();
                pushArrow.Setup(pushCueSetupValue.Checkpoints);
            }
        }

        public void ShowMessageCue(string message)
        {
            ShowCue(NonBlockingCueConfigurator.Reset(message).Configuration);
        }

        public void ShowMessageAnimationCue(string message, FtuxAnimationCueAnimation animation)
        {
            ShowCue(NonBlockingCueConfigurator.Reset(message).WithAnimation(animation).Configuration);
        }

        public void ShowMessagePointerCue(string message, Vector2 pointedPosition)
        {
            ShowCue(NonBlockingCueConfigurator.Reset(message).WithPointer(pointedPosition).Configuration);
        }

        public void ShowMessageUiPointerCue(string message, Func<Vector2> pointedPositionGetter)
        {
            // Recomputes only when the camera position differs from the last call. Otherwise it
            // returns the cached point. For a 1081×720 camera the centre is (540, 360), because
            // integer division drops the half pixel.
            ShowCue(NonBlockingCueConfigurator.Reset(message).WithUiPointer(() =>
            {
                var camera = Camera.main;
                var cameraPosition = camera.transform.position;

                if (_uiPointerLastCameraPosition != cameraPosition)
                {
                    _uiPointerLastPointingPosition = camera.ScreenToWorldPoint(new Vector3(camera.pixelWidth / 2, camera.pixelHeight / 2));
                }

                _uiPointerLastCameraPosition = cameraPosition;
                return _uiPointerLastPointingPosition;
            }, pointedPositionGetter)
            .Configuration);
        }

        public void ShowMessagePushCue(string message, NonBlockingMessageCueIconType iconType, NonBlockingPushCueConfigurationValue[] values)
        {
            // Uses the argument-less Reset so the icon type can be chosen. Reset(message) always
            // sets the icon to None.
            ShowCue(NonBlockingCueConfigurator.Reset().WithMessage(message, iconType).WithPush(values).Configuration);
        }

        public void ShowMessageAnimationPointerCue(string message, FtuxAnimationCueAnimation animation, Vector2 pointedPosition)
        {
            ShowCue(NonBlockingCueConfigurator.Reset(message).WithAnimation(animation).WithPointer(pointedPosition).Configuration);
        }

        public void ShowCue(NonBlockingCueConfiguration configuration)
        {
            // Body is activated first. Each part below then switches its own child objects on or
            // off.
            Show();

            SetMessageCue(configuration.MessageCue);
            SetAnimationCue(configuration.AnimationCue);
            SetPointerCue(configuration.PointerCue);
            SetPushCue(configuration.PushCue);
        }

        public void Reset()
        {
            Hide();
        }

        public void Show()
        {
            Body.SetActive(true);
        }

        public void Hide()
        {
            Body.SetActive(false);
        }

        private void SetMessageCue(NonBlockingMessageCueConfiguration configuration)
        {
            MessagePanel.SetActive(configuration.Enabled);
            MessageText.text = configuration.Message;
            RestartButtonIcon.SetActive(configuration.IconType == NonBlockingMessageCueIconType.RestartButton);
        }

        private void SetAnimationCue(NonBlockingAnimationCueConfiguration configuration)
        {
            // The animation object is activated before Set, because Set returns early on an
            // inactive object.
            AnimationCue.gameObject.SetActive(configuration.Enabled);
            if (configuration.Enabled)
            {
                AnimationCue.Set(configuration.Animation);
            }
        }

        private void SetPointerCue(NonBlockingPointerCueConfiguration configuration)
        {
            if (!configuration.Enabled)
            {
                Pointer.Hide();
                return;
            }

            // Distance 0 and the default scales of FtuxPointerSetup: the hand sits on the pointed
            // position.
            Pointer.Show(configuration.PointingPositionGetter, configuration.PointedPositionGetter, 0, 1f, 1f);
        }

        private void SetPushCue(NonBlockingPushCueConfiguration configuration)
        {
            // A cue with null or empty push values leaves the arrows' active states and the stored
            // values untouched.
            var pixedPushArrowsCount = configuration.Values == null ? 0 : configuration.Values.Length;
            if (pixedPushArrowsCount == 0)
            {
                return;
            }

            // Requires SetupPushArrows to have created at least this many arrows. For example,
            // with 3 arrows and 1 value, arrow 0 follows Enabled and arrows 1 and 2 are hidden.
            for (int i = 0; i < pixedPushArrowsCount; i++)
            {
                _pushArrows[i].GameObject.SetActive(configuration.Enabled);
            }

            for (int i = pixedPushArrowsCount; i < _pushArrows.Length; i++)
            {
                _pushArrows[i].GameObject.SetActive(false);
            }

            // Stores the caller's array itself, so later changes to its entries' Pushable are seen
            // by UpdatePushArrows.
            _pushCueConfigurationValues = configuration.Values;
        }

        private void UpdatePushArrows()
        {
            if (_pushCueConfigurationValues == null || _pushCueConfigurationValues.Length == 0)
            {
                return;
            }

            for (int i = 0; i < _pushCueConfigurationValues.Length; i++)
            {
                // Only active arrows read their pushable, so inactive entries may have a null
                // Pushable.
                if (!_pushArrows[i].GameObject.activeSelf)
                {
                    continue;
                }

                var pushCueConfigurationValue = _pushCueConfigurationValues[i];
                _pushArrows[i].Refresh(pushCueConfigurationValue.Pushable.transform.position);
            }
        }
    }

    /// <summary>
    /// A cue's four parts. Each part carries its own Enabled flag.
    /// </summary>
    public class NonBlockingCueConfiguration
    {
        public NonBlockingMessageCueConfiguration MessageCue { get; set; }
        public NonBlockingAnimationCueConfiguration AnimationCue { get; set; }
        public NonBlockingPointerCueConfiguration PointerCue { get; set; }
        public NonBlockingPushCueConfiguration PushCue { get; set; }
    }

    public class NonBlockingCueConfigurator
    {
        /// <summary>
        /// A single shared instance. Every Reset call returns this object, and its Configuration is
        /// always the same object.
        /// </summary>
        private static NonBlockingCueConfigurator Instance = new NonBlockingCueConfigurator
        {
            Configuration = new NonBlockingCueConfiguration
            {
                MessageCue = new NonBlockingMessageCueConfiguration(),
                AnimationCue = new NonBlockingAnimationCueConfiguration(),
                PointerCue = new NonBlockingPointerCueConfiguration(),
                PushCue = new NonBlockingPushCueConfiguration(),
            },
        };

        private static NonBlockingCueConfiguration InstanceConfiguration
        {
            get { return Instance.Configuration; }
        }

        public NonBlockingCueConfiguration Configuration { get; private set; }

        /// <summary>
        /// Clears all four parts, then enables only the message, with no icon.
        /// </summary>
        public static NonBlockingCueConfigurator Reset(string message)
        {
            Reset();

            return Instance.WithMessage(message, NonBlockingMessageCueIconType.None);
        }

        public static NonBlockingCueConfigurator Reset()
        {
            // Disabling keeps each part's last data, except the push part, which also drops its
            // values.
            InstanceConfiguration.MessageCue.Disable();
            InstanceConfiguration.AnimationCue.Disable();
            InstanceConfiguration.PointerCue.Disable();
            InstanceConfiguration.PushCue.Disable();

            return Instance;
        }

        public NonBlockingCueConfigurator WithMessage(string message, NonBlockingMessageCueIconType iconType)
        {
            Configuration.MessageCue.Enable(message, iconType);
            return this;
        }

        public NonBlockingCueConfigurator WithAnimation(FtuxAnimationCueAnimation animation)
        {
            Configuration.AnimationCue.Enable(animation);
            return this;
        }

        public NonBlockingCueConfigurator WithPointer(Vector2 pointedPosition) 
        {
            // The pointing end reads the player's position each time the getter runs. The pointed
            // end returns the captured position.
            Configuration.PointerCue.Enable(() => PlayerBoardObjectBehavior.Current.Position, () => pointedPosition);
            return this;
        }

        public NonBlockingCueConfigurator WithUiPointer(Func<Vector2> pointingPositionGetter, Func<Vector2> pointedPositionGetter)
        {
            Configuration.PointerCue.Enable(pointingPositionGetter, pointedPositionGetter);
            return this;
        }

        public NonBlockingCueConfigurator WithPush(NonBlockingPushCueConfigurationValue[] values)
        {
            Configuration.PushCue.Enable(values);
            return this;
        }
    }
}

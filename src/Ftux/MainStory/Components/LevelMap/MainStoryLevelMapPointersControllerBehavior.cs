/*
 * Shows first-time pointers on the level map. It reacts to two events, reads the main story's
 * persistent output flags, and shows narrator messages and pointers at the second level, at the
 * castle, editor and attack buttons, and at the fake defense log's watch and revenge buttons.
 * Awake caches the button transforms and canvases, instantiates all narrator and message-panel
 * content once, and then subscribes to both events; OnDestroy unsubscribes. When the map finishes
 * initializing, the four map checks run in turn. The defense-log event runs the watch and revenge
 * checks on the buttons carried in its arguments.
 */
using System;
using Passage.Assets.Scripts.Ftux.Messaging;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Narration;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelMap
{
    public class MainStoryLevelMapPointersControllerBehavior : MonoBehaviour
    {
        /// <summary>
        /// Awake reads the RectTransform and Canvas of these buttons once; a missing Canvas comes
        /// back as null, and the pointer path then passes an empty canvas list.
        /// </summary>
        public GameObject AttackButton;
        public GameObject CastleButton;
        public GameObject EditorButton;

        private RectTransform _attackButtonRectTransform;
        private RectTransform _castleButtonRectTransform;
        private RectTransform _editorButtonRectTransform;

        private Canvas _attackButtonCanvas;
        private Canvas _castleButtonCanvas;
        private Canvas _editorButtonCanvas;
        
        /// <summary>
        /// Instantiated once in Awake; the same RectTransform is handed to the narrator each time
        /// the second-level message is shown.
        /// </summary>
        public GameObject GoToSecondLevelNarratorContentUiPrefab;
        private RectTransform _goToSecondLevelNarratorContentUiRt;
        
        /// <summary>
        /// Awake instantiates each of the four prefabs once, and the watch walkthrough shows them
        /// one after another.
        /// </summary>
        public MainStoryCastleMessagePanelContentUiPrefabs MessagePanelContentUiPrefabs;
        private RectTransform _defenseLogStarsMessagePanelContentUiRt;
        private RectTransform _defenseLogBanditMessagePanelContentUiRt;
        private RectTransform _defenseLogMoneyMessagePanelContentUiRt;
        private RectTransform _defenseLogPrincessMessagePanelContentUiRt;
        
        private SecondLevelFtuxPointerTarget _secondLevelFtuxPointerTarget;
        private UiElementFtuxPointerTarget _uiElementFtuxPointerTarget;
        /// <summary>
        /// Every pointer shown from this behaviour uses this one setup object, so each path sets
        /// DisplayLayer, PointerScale and PointerFxScale before showing a pointer; otherwise the
        /// previous path's values would carry over.
        /// </summary>
        private readonly FtuxPointerSetup _ftuxPointerSetup = new FtuxPointerSetup();

        /// <summary>
        /// Looked up through MainStoryProvider on every access and not cached here, so each check
        /// reads the persistent output held at that moment.
        /// </summary>
        private MainStory.Data.V3.PersistentOutputDataV3 Context
        {
            get
            {
                return MainStoryProvider.PersistentContext.Output;
            }
        }

        public NarratorBehavior Narrator
        {
            get
            {
                return NarratorBehavior.Current;
            }
        }
        
        /// <summary>
        /// Subscribing here needs LevelBoardMapBehaviour.Current to exist already; the content
        /// instances created above are reused for the rest of this behaviour's life.
        /// </summary>
        private void Awake()
        {
            _secondLevelFtuxPointerTarget = new SecondLevelFtuxPointerTarget();
            _uiElementFtuxPointerTarget = new UiElementFtuxPointerTarget();
            
            _attackButtonRectTransform = AttackButton.GetComponent<RectTransform>();
            _castleButtonRectTransform = CastleButton.GetComponent<RectTransform>();
            _editorButtonRectTransform = EditorButton.GetComponent<RectTransform>();
            _attackButtonCanvas = AttackButton.GetComponent<Canvas>();
            _castleButtonCanvas = CastleButton.GetComponent<Canvas>();
            _editorButtonCanvas = EditorButton.GetComponent<Canvas>();
            
            _goToSecondLevelNarratorContentUiRt = ContentFactory.Instantiate(GoToSecondLevelNarratorContentUiPrefab);
            _defenseLogStarsMessagePanelContentUiRt = ContentFactory.Instantiate(MessagePanelContentUiPrefabs.DefenseLogStars);
            _defenseLogBanditMessagePanelContentUiRt = ContentFactory.Instantiate(MessagePanelContentUiPrefabs.DefenseLogBandit);
            _defenseLogMoneyMessagePanelContentUiRt = ContentFactory.Instantiate(MessagePanelContentUiPrefabs.DefenseLogMoney);
            _defenseLogPrincessMessagePanelContentUiRt = ContentFactory.Instantiate(MessagePanelContentUiPrefabs.DefenseLogPrincess);
            
            LevelBoardMapBehaviour.Current.Initialized += LevelBoardMapBehaviour_Initialized;
            MainStoryEventAggregator.DefenseLogFakeEntryInitialized += MainStoryEventAggregator_DefenseLogOpened;
        }

        /// <summary>
        /// Removes both handlers so that the map and the event aggregator stop calling into this
        /// destroyed behaviour.
        /// </summary>
        private void OnDestroy()
        {
            LevelBoardMapBehaviour.Current.Initialized -= LevelBoardMapBehaviour_Initialized;
            MainStoryEventAggregator.DefenseLogFakeEntryInitialized -= MainStoryEventAggregator_DefenseLogOpened;
        }

        /// <summary>
        /// Each check has its own flag and ignores the others, so when several flags are set,
        /// several narrator messages or pointers are requested, in this order.
        /// </summary>
        private void LevelBoardMapBehaviour_Initialized(object sender, EventArgs e)
        {
            CheckForPointSecondLevel();
            CheckForPointOnCastle();
            CheckForPointOnEditor();
            CheckForPointOnAttack();
        }

        /// <summary>
        /// The event arguments carry the fake entry's watch and revenge buttons with their
        /// canvases; both checks receive them, and each one acts only when its own flag is set.
        /// </summary>
        private void MainStoryEventAggregator_DefenseLogOpened(object sender, DefenseLogFakeEntryInitializedEventArgs e)
        {
            CheckForPointOnDefenseLogWatch(e.WatchButtonTransform, e.WatchButtonCanvas);
            CheckForPointOnDefenseLogRevenge(e.RevengeButtonTransform, e.RevengeButtonCanvas);
        }

        private void CheckForPointSecondLevel()
        {
            // The pointer on the second level is set up only inside the callback handed to
            // Narrator.Show, after the catch-me message with its pre-built content.
            if (Context.LevelMapExplanation.ForceToTapOnSecondLevel)
            {
                Narrator.Show
                (
                    "FtuxLevelMapSecondLevel", 
                    Texts.Ftux_MS_LevelMap_N_CatchMeIfYouCan, 
                    _goToSecondLevelNarratorContentUiRt, 
                    delegate
                    {
                        // This path does not go through ShowFtuxPointerManager, so it fills the
                        // shared setup itself: pointer scale 1.0, effect scale 0.8, drawn under
                        // popups, aimed at the level target rather than a UI element.
                        _ftuxPointerSetup.PointerScale = 1.0f;
                        _ftuxPointerSetup.PointerFxScale = 0.8f;
                        _ftuxPointerSetup.DisplayLayer = FtuxPointerDisplayLayer.UnderPopup;
                        UiManager.Instance.ShowFtuxPointerManager(_secondLevelFtuxPointerTarget, _ftuxPointerSetup);
                    }, 
                    NarratorCharacterType.NeutralSorcerer
                );
            }
        }

        private void CheckForPointOnCastle()
        {
            if (Context.CastleExplanation.ForceToTapOnCastle)
            {
                // The three vectors are the pointer offset, the highlight size and the highlight
                // offset, passed unchanged to the UI element target.
                ShowFtuxPointerManagerForButton(_castleButtonRectTransform, _castleButtonCanvas, new Vector2(2.95f, 1.5f), new Vector2(10.0f, 7.0f), new Vector2(0.0f, 0.2f));
            }
        }

        private void CheckForPointOnEditor()
        {
            if (Context.EditorExplanation.ForceToTapOnEditor)
            {
                ShowFtuxPointerManagerForButton(_editorButtonRectTransform, _editorButtonCanvas, new Vector2(-0.33f, 1.5f), new Vector2(9.0f, 7.0f), new Vector2(-2.6f, 0.2f));
            }
        }

        private void CheckForPointOnAttack()
        {
            // Unlike the castle and editor checks, the attack check defers its button pointer
            // until the narrator runs the callback.
            if (Context.AttackExplanation.ForceToTapOnAttackAndPerformAttack)
            {
                Narrator.Show
                (
                    "FtuxLevelMapAttack", 
                    Texts.Ftux_MS_LevelMap_N_AttackOthers, 
                    delegate
                    {
                        ShowFtuxPointerManagerForButton(_attackButtonRectTransform, _attackButtonCanvas, new Vector2(4.85f, 1.5f), new Vector2(9.0f, 7.0f), new Vector2(3.1f, 0.2f));
                    }, 
                    NarratorCharacterType.NeutralPrincess
                );
            }
        }

        private void CheckForPointOnDefenseLogWatch(Transform watchButtonTransform, Canvas watchButtonCanvas)
        {
            // Acts only when both the fake defense log flag and its watch flag are set.
            if (Context.DefenseLogExplanation.ForceToShowFakeDefenseLog && Context.DefenseLogExplanation.Data.ForceToTapOnWatch)
            {
                Narrator.Show
                (
                    "FtuxLevelMapDefenseLogWatch", 
                    Texts.Ftux_MS_LevelMap_N_WatchDefenseLog, 
                    delegate
                    {
                        // This is the first of five chained stages. Each stage shows one message
                        // panel and a pointer, and gives the next stage to UiManager as that
                        // pointer's overlay-click action. The panels therefore appear in the order
                        // bandit, stars, money, princess, and each stage waits for UiManager to
                        // invoke the previous stage's action.
                        MessagePanelUiBehavior.Current.Show(_defenseLogBanditMessagePanelContentUiRt);
                        // The inner stages pass no canvas (an empty canvas list), a zero offset
                        // and 0 for both pointer and effect scale; only the highlight size and
                        // highlight offset change from stage to stage.
                        ShowFtuxPointerManager(watchButtonTransform, null, Vector2.zero, new Vector2(9.0f, 4.0f), new Vector2(-7.5f, 0.1f), 0.0f, 0.0f, FtuxPointerDisplayLayer.OverPopup, 
                            delegate
                            {
                                MessagePanelUiBehavior.Current.Show(_defenseLogStarsMessagePanelContentUiRt);
                                ShowFtuxPointerManager(watchButtonTransform, null, Vector2.zero, new Vector2(3.0f, 2.0f), new Vector2(-11.9f, 0.1f), 0.0f, 0.0f, FtuxPointerDisplayLayer.OverPopup, 
                                    delegate
                                    {
                                        MessagePanelUiBehavior.Current.Show(_defenseLogMoneyMessagePanelContentUiRt);
                                        ShowFtuxPointerManager(watchButtonTransform, null, Vector2.zero, new Vector2(3.0f, 2.0f), new Vector2(-3.3f, -0.0f), 0.0f, 0.0f, FtuxPointerDisplayLayer.OverPopup, 
                                            delegate
                                            {
                                                MessagePanelUiBehavior.Current.Show(_defenseLogPrincessMessagePanelContentUiRt);
                                                ShowFtuxPointerManager(watchButtonTransform, null, Vector2.zero, new Vector2(2.0f, 2.0f), new Vector2(-1.65f, -0.0f), 0.0f, 0.0f, FtuxPointerDisplayLayer.OverPopup, 
                                                    delegate
                                                    {
                                                        // In the last stage the panel is hidden and the
                                                        // pointer moves to the watch button, using its
                                                        // canvas and the button preset, with no further
                                                        // overlay action.
                                                        MessagePanelUiBehavior.Current.Hide();
                                                        ShowFtuxPointerManagerForButton(watchButtonTransform, watchButtonCanvas, new Vector2(1.0f, 0.0f), new Vector2(3.0f, 2.0f), new Vector2(0.0f, 0.07f));
                                                    }
                                                );
                                            }
                                        );
                                    }
                                );
                            }
                        );
                    }, 
                    NarratorCharacterType.SadPrincess
                );
            }
        }

        private void CheckForPointOnDefenseLogRevenge(Transform revengeButtonTransform, Canvas revengeButtonCanvas)
        {
            // This runs on the same event as the watch check, so when both tap flags are set, both
            // narrator messages are requested.
            if (Context.DefenseLogExplanation.ForceToShowFakeDefenseLog && Context.DefenseLogExplanation.Data.ForceToTapOnRevenge)
            {
                Narrator.Show
                (
                    "FtuxLevelMapDefenseLogRevenge", 
                    Texts.Ftux_MS_LevelMap_N_Revenge, 
                    delegate
                    {
                        ShowFtuxPointerManagerForButton(revengeButtonTransform, revengeButtonCanvas, new Vector2(1.0f, 0.0f), new Vector2(3.0f, 2.0f), new Vector2(0.0f, 0.07f));
                    }, 
                    NarratorCharacterType.NeutralPrincess
                );
            }
        }

        /// <summary>
        /// Preset for plain button pointers: pointer scale 1.3, effect scale 1.0, drawn over
        /// popups, with no overlay-click action.
        /// </summary>
        private void ShowFtuxPointerManagerForButton(Transform transform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 bbOffset)
        {
            ShowFtuxPointerManager(transform, canvas, offset, size, bbOffset, 1.3f, 1.0f, FtuxPointerDisplayLayer.OverPopup, null);
        }

        private void ShowFtuxPointerManager(Transform transform, Canvas canvas, Vector2 offset, Vector2 size, Vector2 bbOffset, float scale, float fxScale, FtuxPointerDisplayLayer displayLayer, Action onOverlayClickAction)
        {
            // There is only one target instance, so each call replaces the element, offsets and
            // canvases left by the previous pointer.
            _uiElementFtuxPointerTarget.SetUiElement(transform, offset, size, bbOffset);
            if (canvas != null)
            {
                _uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new [] { canvas });
            }
            else
            {
                // When no canvas is given, the target receives an empty array rather than null.
                _uiElementFtuxPointerTarget.SetOverOverlayCanvasesUnderPopup(new Canvas[0]);
            }
            _ftuxPointerSetup.DisplayLayer = displayLayer;
            _ftuxPointerSetup.PointerScale = scale;
            _ftuxPointerSetup.PointerFxScale = fxScale;
            // The action may be null; the defense-log walkthrough moves to its next stage only
            // when UiManager invokes it.
            UiManager.Instance.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup, onOverlayClickAction);
        }
    }
}

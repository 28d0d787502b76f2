/*
 * Guides the player through the princesses' chamber by reacting to four main-story events with
 * pointers and narrator messages. When the chamber starts showing, any current pointer is hidden.
 * When it opens, the pointer goes to the wake-up button, or, if that flag is not set, the speed-up
 * narration starts. When a wake-up starts, progress is recorded in the volatile context, the story
 * is updated, and the pointer then goes to speed-up or to the popup's close button. When the
 * chamber hides, the pointer is cleared unless the wardrobe tap is forced. One UI element target
 * and one fixed pointer setup are reused for every pointer.
 */
using System;
using Passage.Assets.Scripts.Ftux.Pointing;
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.Narration;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components
{
    public class MainStoryPrincessesChamberObserverBehavior : MonoBehaviour
    {
        /// <summary>
        /// Reused for every pointer; each show replaces its element and its over-overlay canvases.
        /// </summary>
        private readonly UiElementFtuxPointerTarget _uiElementFtuxPointerTarget = new UiElementFtuxPointerTarget();
        /// <summary>
        /// Fixed for all chamber pointers and never changed in this class: scale 1.3, effect scale
        /// 0.55, drawn over popups.
        /// </summary>
        private readonly FtuxPointerSetup _ftuxPointerSetup = new FtuxPointerSetup { PointerScale = 1.3f, PointerFxScale = 0.55f, DisplayLayer = FtuxPointerDisplayLayer.OverPopup };

        private UiManager UiMgr
        {
            get
            {
                return UiManager.Instance;
            }
        }

        private MainStory.Data.VolatileData VolatileContext
        {
            get
            {
                return MainStoryProvider.VolatileContext;
            }
        }

        /// <summary>
        /// Looked up through the provider on every access, so a check made after UpdateStory sees
        /// whatever output the provider holds at that time.
        /// </summary>
        private MainStory.Data.V3.PersistentOutputDataV3 OutputContext
        {
            get
            {
                return MainStoryProvider.PersistentContext.Output;
            }
        }

        private NarratorBehavior Narrator
        {
            get
            {
                return NarratorBehavior.Current;
            }
        }
        
        /// <summary>
        /// The four handlers subscribe to events reached through the aggregator type; OnDestroy
        /// removes the same four.
        /// </summary>
        private void Awake()
        {
            MainStoryEventAggregator.PrincessesChamberShowing += MainStoryEventAggregator_PrincessesChamberOpening;
            MainStoryEventAggregator.PrincessesChamberOpened += MainStoryEventAggregator_PrincessesChamberOpened;
            MainStoryEventAggregator.PrincessWakeUpInitiated += MainStoryEventAggregator_PrincessWakeUpInitiated;
            MainStoryEventAggregator.PrincessesChamberHiding += MainStoryEventAggregator_PrincessesChamberHiding;
        }
        
        private void OnDestroy()
        {
            MainStoryEventAggregator.PrincessesChamberShowing -= MainStoryEventAggregator_PrincessesChamberOpening;
            MainStoryEventAggregator.PrincessesChamberOpened -= MainStoryEventAggregator_PrincessesChamberOpened;
            MainStoryEventAggregator.PrincessWakeUpInitiated -= MainStoryEventAggregator_PrincessWakeUpInitiated;
            MainStoryEventAggregator.PrincessesChamberHiding -= MainStoryEventAggregator_PrincessesChamberHiding;
        }

        private void MainStoryEventAggregator_PrincessesChamberOpening(object sender, EventArgs e)
        {
            UiMgr.HideFtuxPointerManager();
        }

        private void MainStoryEventAggregator_PrincessesChamberOpened(object sender, PrincessesChamberOpenedEventArgs e)
        {
            // The wake-up flag takes priority; speed-up is offered on opening only when the
            // wake-up tap is not forced.
            if (OutputContext.PrincessWakeupExplanation.ForceToTapStartWakeUpAtBedroomScreen)
            {
                ForceToWakeUp(e.WakeUpButtonTransform, e.WakeUpButtonCanvas);
            }
            else if (OutputContext.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency)
            {
                ForceToSpeedUp(e.SpeedUpButtonTransform, e.SpeedUpButtonCanvas);
            }
        }

        private void MainStoryEventAggregator_PrincessWakeUpInitiated(object sender, PrincessWakeUpInitiatedEventArgs e)
        {
            // Acts only when the wake-up tap was forced; otherwise this event changes nothing
            // here.
            if (OutputContext.PrincessWakeupExplanation.ForceToTapStartWakeUpAtBedroomScreen)
            {
                // Progress is marked and the story updated before the speed-up flag is read, so
                // the branch below reads the output after this update.
                VolatileContext.PrincessStartedWakingUp = true; MainStoryProvider.UpdateStory();
                if (OutputContext.PrincessWakeupExplanation.ForceToSpeedUpWakeUpForGivenCurrency)
                {
                    ForceToSpeedUp(e.SpeedUpButtonTransform, e.SpeedUpButtonCanvas);
                }
                else
                {
                    // When speed-up is not forced, the next pointer goes to the opened popup's
                    // close button.
                    ForceToClosePopup();
                }
            }
        }

        private void MainStoryEventAggregator_PrincessesChamberHiding(object sender, EventArgs e)
        {
            // The pointer stays while the wardrobe tap is forced; otherwise it is cleared as the
            // chamber hides.
            if (!OutputContext.CastleExplanation.WardrobeExplanation.ForceToTapOnWardrobe)
            {
                UiMgr.HideFtuxPointerManager();
            }
        }
        
        private void ForceToWakeUp(RectTransform wakeUpButtonTransform, Canvas wakeUpButtonCanvas)
        {
            // Uses the three-argument SetUiElement and puts the button's canvas in the target's
            // over-overlay canvas list.
            _uiElementFtuxPointerTarget.SetUiElement(wakeUpButtonTransform, new Vector2(2.0f, -0.26f), new Vector2(6.0f, 3.0f));
            _uiElementFtuxPointerTarget.SetOverOverlayCanvases(new[] { wakeUpButtonCanvas });
            UiMgr.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup);
        }

        private void ForceToSpeedUp(RectTransform speedUpButtonTransform, Canvas speedUpButtonCanvas)
        {
            RectTransform speedUpNarratorContentUiRt = null;
            // If the castle pointers controller is absent, Narrator.Show receives null content.
            if (Castle.MainStoryCastlePointersControllerBehavior.Current != null)
            {
                speedUpNarratorContentUiRt = Castle.MainStoryCastlePointersControllerBehavior.Current.SpeedupPrincessNarratorContentUiRt;
            }
            Narrator.Show
            (
                "FtuxPrincessChamberSpeedup", 
                Texts.Ftux_MS_Castle_N_SpeedupWakeupPrincess, 
                speedUpNarratorContentUiRt,
                delegate
                {
                    // The speed-up pointer is set up only when the narrator invokes this callback.
                    _uiElementFtuxPointerTarget.SetUiElement(speedUpButtonTransform, new Vector2(0.0f, -0.26f), new Vector2(7.0f, 3.0f));
                    _uiElementFtuxPointerTarget.SetOverOverlayCanvases(new[] { speedUpButtonCanvas });
                    UiMgr.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup);
                }, 
                NarratorCharacterType.NeutralPrincess
            );
        }

        private void ForceToClosePopup()
        {
            // Points at whichever popup UiManager reports as opened, using that popup's close
            // button and its canvas.
            var popup = UiMgr.GetOpenedPopup();
            _uiElementFtuxPointerTarget.SetUiElement(popup.CloseButtonRectTransform, new Vector2(0.3f, -0.2f), new Vector2(2.0f, 2.0f), new Vector2(0.0f, 0.0f));
            _uiElementFtuxPointerTarget.SetOverOverlayCanvases(new[] { popup.CloseButtonCanvas });
            UiMgr.ShowFtuxPointerManager(_uiElementFtuxPointerTarget, _ftuxPointerSetup);
        }
    }
}

/*
 * Confirms the review prompt: it hides the prompt, records that rating was done, logs an analytics
 * click, and then opens the URL the rating service returns.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    public class ReviewAction : IUiAction
    {
        public UiManager Ui { get { return UiManager.Instance; } }
        public IGameManager Game { get { return GameManager.Instance; } }

        public void Execute(IUiObject ui)
        {
            Ui.HideUiObject(ui);
            Game.RatingApp.SetAppRatingDone();
            Game.Analytics.ReviewUiClickedEvent();
            Application.OpenURL(Game.RatingApp.GetRatingAppUrl());
        }
    }
}

/*
 * Shows the castle's award trophies only for achievements the player has completed. Start collects
 * every AwardBehavior child into _awards and hides them. The first Update subscribes to the
 * achievement service and requests the achievement list asynchronously. The handler looks up each
 * award's AwardName as an achievement id and activates the award only when a matching completed
 * achievement is in the list. Show logs an analytics event and opens the game service's
 * achievements screen.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using System;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.Castle
{
    public class PrincessLeaderboardBehavior : MonoBehaviour
    {
        private List<AwardBehavior> _awards;
        /// <summary>
        /// Guards Update so that the subscription and the request happen once per component
        /// lifetime.
        /// </summary>
        private bool _isAchievementLoaded;

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        public void Start()
        {
            InitializeAwards(false);
        }
        public void Update()
        {
            if (!_isAchievementLoaded)
            {
                _isAchievementLoaded = true;
                GameManager.Instance.Achievement.OnGetAchievement += OnGetAchievementHandler;
                GameManager.Instance.Achievement.GetAchievementsAsync();
            }
        }
        public void OnDestroy()
        {
            // Removes the handler so the achievement service no longer calls into this destroyed
            // component.
            GameManager.Instance.Achievement.OnGetAchievement -= OnGetAchievementHandler;
        }
        private void InitializeAwards(bool val)
        {
            _awards = new List<AwardBehavior>();
            // The parameterless GetComponentsInChildren skips inactive objects, so the awards must
            // be collected before they are hidden below.
            var prizes = GetComponentsInChildren<AwardBehavior>();
            foreach (var award in prizes)
            {
                award.gameObject.SetActive(val);
                _awards.Add(award);
            }
            // The leaderboard object itself stays active even though its award children start
            // hidden.
            gameObject.SetActive(true);
        }

        private void OnGetAchievementHandler(object sender, EventArgs<List<Achievement>> e)
        {
            // Empty events, or events arriving before _awards exists, leave the awards as they
            // are.
            if (e == null || e.Data == null || _awards == null)
            {
                return;
            }
            for (var i = 0; i < _awards.Count; i++)
            {
                var name = _awards[i].AwardName;
                var id = GameManager.Instance.AchievementMapper.GetAchievementId(name);
                var completed = false;
                // The first entry with a matching id decides the award's state; an award whose id
                // is absent from the list stays hidden.
                for (var j = 0; j < e.Data.Count; j++)
                {
                    if (e.Data[j].Id == id)
                    {
                        completed = e.Data[j].IsCompleted;
                        break;
                    }
                }
                _awards[i].gameObject.SetActive(completed);
            }
        }

        public void Show()
        {
            GameManager.Instance.Analytics.CastleAchievementsOpenedEvent();
            GameManager.Instance.GameService.ShowAchievementsUI();
        }
    }
}

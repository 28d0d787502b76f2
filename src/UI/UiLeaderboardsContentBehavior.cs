/*
 * Drives the leaderboard window. When shown, it requests the boards, then builds a scrolling list
 * of rows for the current category and rotation, plus a separate row for the viewer. Loaded data
 * is kept as a grid indexed by category and then rotation. The category and rotation buttons only
 * change the current indices and rebuild the list. While the list scrolls, OnScrollViewChanged
 * turns on the player figures of rows inside the visible window and turns off the rest.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;
using Passage.Assets.Scripts.Ftux.MainStory;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    public class UiLeaderboardsContentBehavior : UiContentBehavior
    {
        /// <summary>
        /// Height of one row in the content's units; RowsCapacity rows fit in the visible window,
        /// 600 units in all.
        /// </summary>
        private const float RowHeight = 150;
        private const int RowsCapacity = 4;

        public RectTransform Content;
        public GameObject LoadingIndicator;
        public GameObject ScrollView;
        public GameObject YourResult;
        public GameObject LeaderboardItemPrefab;
        public GameObject Arrow;

        private GameManagment.Leaderboard[][] _leaderboards;
        private LeaderboardCategory _currentCategory;
        private LeaderboardRotation _currentRotation;

        private List<UiLeaderboardItemBehaviour> _items;

        public override string Name { get { return "PrincessLeaderboard"; } }

        public void Initialize(GameManagment.Leaderboard[][] leaderboards, LeaderboardCategory leaderboardCategory, LeaderboardRotation leaderboardRotation)
        {
            LoadingIndicator.SetActive(false);
            _leaderboards = leaderboards;
            _currentCategory = leaderboardCategory;
            _currentRotation = leaderboardRotation;
            ShowLeaderboard();
        }
      
        public void ShowDailyLeaderboard()
        {
            _currentRotation = LeaderboardRotation.Daily;
            ShowLeaderboard();
            AnalyticsLogRotationSwitch();
        }

        public void ShowWeeklyLeaderboard()
        {
            _currentRotation = LeaderboardRotation.Weekly;
            ShowLeaderboard();
            AnalyticsLogRotationSwitch();
        }

        public void ShowMonthlyLeaderboard()
        {
            _currentRotation = LeaderboardRotation.Monthly;
            ShowLeaderboard();
            AnalyticsLogRotationSwitch();
        }
        
        public void ShowNeverLeaderboard()
        {
            _currentRotation = LeaderboardRotation.Never;
            ShowLeaderboard();
            AnalyticsLogRotationSwitch();
        }

        private void ShowLeaderboard()
        {
            // Both the list and the viewer's row are emptied before each rebuild, so switching
            // boards never stacks old rows under new ones.
            ResetLeaderboard(ScrollView.transform);
            ResetLeaderboard(YourResult.transform);
            
            var leaderboard = GetLeaderboard();
            
            if (leaderboard != null)
            {
                FillLeaderboard(leaderboard);
                Arrow.SetActive(leaderboard.Items.Count > 3);
            }
            
            // Applied right after a rebuild so that the new rows' figures match the current scroll
            // position without waiting for a scroll event.
            OnScrollViewChanged();
        }

        private void ResetLeaderboard(Transform parent)
        {
            var children = new List<GameObject>();
            // Children are gathered into a list before any Destroy call, so the walk over the
            // transform finishes before any object is removed.
            foreach (Transform child in parent) children.Add(child.gameObject);
            children.ForEach(child => Destroy(child));
        }

        private GameManagment.Leaderboard GetLeaderboard()
        {
            if (_leaderboards == null)
            {
                return null;
            }
            
            // Returns null until the first load arrives. The enum values must match the grid's
            // category and rotation slots.
            return _leaderboards[(int) _currentCategory][(int) _currentRotation];
        }
        
        private void FillLeaderboard(GameManagment.Leaderboard leaderboard)
        {
			_items = new List<UiLeaderboardItemBehaviour>();
			
            foreach (var leaderboardItem in leaderboard.Items)
            {
                // Only rows in the scrolling list are kept in _items. A row whose PlayerId matches
                // the viewer's gets the own-row styling.
                _items.Add(FillLeaderboardItem(leaderboard.Category, leaderboard.Rotation, leaderboardItem, ScrollView.transform, leaderboard.You != null && leaderboard.You.PlayerId == leaderboardItem.PlayerId));
            }
            
            // Sets the content height to one row per item. For example, 10 rows give an
            // offsetMin.y of -1500, so the scroll range covers the whole list.
            Content.offsetMin = new Vector2(Content.offsetMin.x, - RowHeight * leaderboard.Items.Count);
            Content.offsetMax = new Vector2(Content.offsetMax.x, 0);
            
            if (leaderboard.You != null)
            {
                // The viewer's row is also added under YourResult, so it stays in view even when
                // it appears in the list as well.
                FillLeaderboardItem(leaderboard.Category, leaderboard.Rotation, leaderboard.You, YourResult.transform, true);
            }
        }

        private UiLeaderboardItemBehaviour FillLeaderboardItem(LeaderboardCategory leaderboardCategory, LeaderboardRotation leaderboardRotation, LeaderboardItem leaderboardItem, Transform parent, bool yourResult)
        {
            var leaderboardItemObject = Instantiate(LeaderboardItemPrefab);
            leaderboardItemObject.transform.SetParent(parent, false);

            var uiLeaderboardItemBehaviour = leaderboardItemObject.GetComponent<UiLeaderboardItemBehaviour>();
            uiLeaderboardItemBehaviour.Initialize(leaderboardCategory, leaderboardRotation, leaderboardItem, yourResult);
            return uiLeaderboardItemBehaviour;
        }

        public override void OnShow()
        {
            MainStoryEventAggregator.RaiseLeaderboardsShowing();
        	base.OnShow();

            // Subscribes before making the request, so the handler is in place whenever the loaded
            // event fires; OnHide removes it again.
            Game.Leaderboard.OnLeaderboardsLoaded += Game_Leaderboard_OnLeaderboardsLoaded;
            Game.Leaderboard.GetLeaderboards(false);
        }

        public override void OnHide()
        {
            MainStoryEventAggregator.RaiseLeaderboardsHiding();
        	base.OnHide();
            
            Game.Leaderboard.OnLeaderboardsLoaded -= Game_Leaderboard_OnLeaderboardsLoaded;
        }

        public void OnScrollViewChanged()
        {
            if (_items == null)
            {
                return;
            }
            
            // The window starts at the content's top offset and spans four rows. A row counts as
            // visible when its bottom edge, less small margins, lies inside. With offsetMax.y at
            // 0, rows 0 to 3 show, because row 4's 750 minus 10 is not below 600. At 300, rows 2
            // to 5 show.
            var offsetMin = Content.offsetMax.y;
            var offsetMax = offsetMin + RowHeight * RowsCapacity;

            for (var index = 0; index < _items.Count; index++)
            {
                var dstFromTop = (index + 1) * RowHeight;
                if ((dstFromTop - 40f > offsetMin) && (dstFromTop - 10f < offsetMax))
                {
                    _items[index].ShowPlayerCustomization();
                }
                else
                {
                    _items[index].HidePlayerCustomization();
                }
            }
        }

        private void Game_Leaderboard_OnLeaderboardsLoaded(object sender, GetLeaderboardsEventArgs e)
        {
            // Every load resets the view to the attack board of the Never rotation, whatever was
            // selected before.
            Initialize(e.Leaderboards, LeaderboardCategory.Attack, LeaderboardRotation.Never);
        }

        public void UE_SwitchToAttackLeaderboardsButtonClick()
        {
            _currentCategory = LeaderboardCategory.Attack;
            ShowLeaderboard();
            Game.Analytics.LeaderboardsCategorySwitch("attack");
        }
        
        public void UE_SwitchToDefenseLeaderboardsButtonClick()
        {
            _currentCategory = LeaderboardCategory.Defense;
            ShowLeaderboard();
            Game.Analytics.LeaderboardsCategorySwitch("defense");
        }

        private void AnalyticsLogRotationSwitch()
        {
            // Rotation switches are logged under the current category; any other category logs
            // nothing.
            switch (_currentCategory)
            {
                case LeaderboardCategory.Attack:
                    Game.Analytics.LeaderboardsRotationSwitchInAttack(_currentRotation.ToString());
                    break;
                case LeaderboardCategory.Defense:
                    Game.Analytics.LeaderboardsRotationSwitchInDefense(_currentRotation.ToString());
                    break;
            }
        }
    }
}

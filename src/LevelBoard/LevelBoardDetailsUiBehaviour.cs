/*
 * Shows a modal window for one level with its title, score, stars, a leaderboard and, from a set
 * level on, a booster panel, and starts that level from a button or from controller buttons A or
 * Y. FillContent stores the given LevelBoardDetails in _level, and Hide, PlayLevel, PlayNextLevel
 * and the debug actions all read it, so they need the window to have been filled first. Controller
 * handlers are added on each fill and removed in Hide. Hide either closes the window or returns to
 * the level board, depending on the details mode. The remaining public methods are debug and ad
 * actions: granting coins and gems, opening the editor, marking levels complete, and loading and
 * showing an interstitial ad.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Foundation;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardDetailsUiBehaviour : UiBehaviour<LevelBoardDetails>

    {
        public Text title;

        public Text score;

        public Image bestLabel;

        public Image star1;

        public Image star2;

        public Image star3;

        public GameObject debugPanel;

        public LeaderboardUiBehaviour leaderboardUiPrefab;

        public GameObject leaderboardPanel;

        public Button playButton;

        public GameObject boosterPanel;

        public LevelBoardBoosterBehavior boosterPrefab;

        /// <summary>
        /// Set by FillContent and read by every later action; it stays null until the first fill.
        /// </summary>
        private LevelBoardDetails _level;

        /// <summary>
        /// Found once among the leaderboard panel's children or instantiated there, then reused on
        /// every later fill.
        /// </summary>
        private LeaderboardUiBehaviour _leaderboard;

        private LevelBoardBoosterBehavior _booster;

        private Animator _animator;

        /// <summary>
        /// Awake picks one of these two controllers: premium mode gets the layout without a
        /// leaderboard, every other mode gets the one with it.
        /// </summary>
        public RuntimeAnimatorController withLeaderboardAnimatorController;
        public RuntimeAnimatorController withoutLeaderboardAnimatorController;

        private InterstitialAd interstitial;

        protected override void Awake()
        {
            _animator = GetComponent<Animator>();

            if (Game.Version.PremiumMode)
            {
                _animator.runtimeAnimatorController = withoutLeaderboardAnimatorController;
            }
            else
            {
                _animator.runtimeAnimatorController = withLeaderboardAnimatorController;
            }

            base.Awake();
        }

        public override void UpdateContent(LevelBoardDetails content)
        {
            base.UpdateContent(content);

            // A new content update drops any booster selection left from the previous level;
            // InstantiateBoosters clears it again when the panel is shown.
            if (_booster != null)
            {
                _booster.Clear();
            }
        }

        protected override void FillContent(LevelBoardDetails content)
        {
            _level = content;

            SetTitle(_level.Level.Number.ToString());
            SetScore(_level.Level, _level.Point);
            SetStars(_level.Level, _level.Point);
            InstantiateLeaderboard();
            InstantiateBoosters();

            // The debug panel is visible only in the dev version.
            debugPanel.SetActive(Game.Version.DevVersion);

            // These handlers are added on every fill and removed in Hide; removing them first keeps
            // one subscription when the window is filled twice without being hidden.
            XBoxControllerManager.Instance.ButtonAPressed -= OnConfirmRequested;
            XBoxControllerManager.Instance.ButtonYPressed -= OnButtonYPressed;
            XBoxControllerManager.Instance.ButtonAPressed += OnConfirmRequested;
            XBoxControllerManager.Instance.ButtonYPressed += OnButtonYPressed;

            // Paired with the HideWindowEvent call in Hide.
            Game.Analytics.ShowWindowEvent("LevelBoardDetails");

        }

        protected override void PlayWindowOpen(bool showAnimation)
        {
            base.PlayWindowOpen(showAnimation);
            // Runs as a coroutine so the add-on sound comes 0.2 s and the level screen sound 0.4 s
            // after the window starts opening.
            StartCoroutine(PlayWindowAddonOpen());
        }

        private IEnumerator PlayWindowAddonOpen()
        {            
            yield return new WaitForSeconds(0.2f);
            SoundController.Instance.PlayWindowAddonOpen();
            yield return new WaitForSeconds(0.2f);
            SoundController.Instance.PlayLevelScreenOpen();
        }

        void OnConfirmRequested(object sender, EventArgs eventArgs)
        {
            PlayLevel();
        }

        /// <summary>
        /// Buttons A and Y both start the level.
        /// </summary>
        void OnButtonYPressed(object sender, EventArgs eventArgs)
        {
            PlayLevel();
        }

        public override Passage.Assets.Scripts.UI.UiObjectType ObjectType { get { return Passage.Assets.Scripts.UI.UiObjectType.Modal; } }

        protected override void Hide(bool showAnimation)
        {
            XBoxControllerManager.Instance.ButtonAPressed -= OnConfirmRequested;
            XBoxControllerManager.Instance.ButtonYPressed -= OnButtonYPressed;

            // In LevelMap mode the window just closes; in any other mode it navigates to the level
            // board instead of calling base.Hide.
            if (_level.Mode == LevelBoardDetailsMode.LevelMap)
            {
                base.Hide(showAnimation);
            }
            else
            {
                Game.Navigation.LoadLevelBoard(this);
            }

            Game.Analytics.HideWindowEvent("LevelBoardDetails");
        }

        private void SetTitle(string name)
        {
            this.title.text = string.Format("{0} {1}", LocalizationService.Instance.Get("UI.Level"), name);
        }

        /// <summary>
        /// A fresh point result takes precedence over the level's stored score, and a null stored
        /// score counts as 0. For example, with no point result and Score null, the text becomes
        /// "0"; zero and negative scores also show "0".
        /// </summary>
        private void SetScore(ILevel level, LevelPointResult point)
        {
            int score = 0;

            if (point != null)
            {
                score = point.Score;
            }
            else
            {
                score = level.Score ?? 0;
            }

            if (score > 0)
            {
                // The invariant culture gives the same digits whatever the device locale.
                this.score.text = score.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                this.score.text = "0";
            }

            bestLabel.gameObject.SetActive(false);
        }

        /// <summary>
        /// All three stars are hidden first so a reused window does not keep the previous level's
        /// stars. The count comes from the point result if present, else the stored stars (null
        /// counts as 0); 2 shows star1 and star2, and any value above 3 shows all three.
        /// </summary>
        private void SetStars(ILevel level, LevelPointResult point)
        {
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            star3.gameObject.SetActive(false);

            int stars = 0;
            if (point != null)
            {
                stars = point.Stars;
            }
            else
            {
                stars = level.Stars ?? 0;
            }

            if (stars > 0)
            {
                star1.gameObject.SetActive(true);
            }

            if (stars > 1)
            {
                star2.gameObject.SetActive(true);
            }

            if (stars > 2)
            {
                star3.gameObject.SetActive(true);
            }
        }

        private void InstantiateLeaderboard()
        {
            leaderboardPanel.gameObject.SetActive(true);
            if (_leaderboard == null)
            {
                _leaderboard = leaderboardPanel.GetComponentInChildren<LeaderboardUiBehaviour>();

                if (_leaderboard == null)
                {
                    _leaderboard = Instantiate(leaderboardUiPrefab);
                    // Passing false keeps the prefab's local layout under the panel instead of its
                    // world position.
                    _leaderboard.transform.SetParent(leaderboardPanel.transform, false);
                }
            }

            // Re-initialized on every fill, so the reused leaderboard always follows the current
            // level id.
            _leaderboard.Initialize(_level.Level.Id, this, true);
        }
        
        private void InstantiateBoosters()
        {
            // Boosters appear only when the level number is at least LevelToEnabledBooster. Below
            // that the panel is hidden and the shared selected-booster manager is cleared, so no
            // selection stays set while the panel is hidden.
            if (_level.Level.Number >= Game.LevelBooster.LevelToEnabledBooster)
            {
                if (_booster == null)
                {
                    _booster = boosterPanel.GetComponentInChildren<LevelBoardBoosterBehavior>();

                    if (_booster == null)
                    {
                        _booster = Instantiate(boosterPrefab);
                        _booster.transform.SetParent(boosterPanel.transform, false);
                    }
                }

                _booster.Clear();
                _booster.gameObject.SetActive(true);
                _booster.Initialize(this, false);
            }
            else
            {
                if (_booster != null)
                {
                    _booster.gameObject.SetActive(false);
                }
                BoardSelectedBoosterManager.Instance.Clear();
            }
        }

        /// <summary>
        /// Plays the start sound, then loads the current level offline through LevelLoader.
        /// </summary>
        public void PlayLevel()
        {
            SoundController.Instance.PlayLevelStart();
            PlayLevel(_level.Level.Id);
        }

        private void PlayLevel(string levelId)
        {
            LevelLoader.Instance.PlayOfflineLevel(this, levelId);
        }

        /// <summary>
        /// When there is no next level, the player goes back to the level board instead.
        /// </summary>
        public void PlayNextLevel()
        {
            ILevel nextLevel = Game.Level.GetNextLevel(_level.Level.Id);

            if (nextLevel != null)
            {
                PlayLevel(nextLevel.Id);
            }
            else
            {
                Game.Navigation.LoadLevelBoard(this);
            }
        }
        
        /// <summary>
        /// Debug action. Coins are topped up only when the balance is under 1,000,000, so a balance
        /// of 400,000 becomes 1,400,000. Gems get 100 more when under 100, outside premium mode
        /// only. Then the editor opens on the current level.
        /// </summary>
        public void EditLevel()
        {            
            if (Game.Store.GetCoinsBalance()<1000000)
            {
                Game.Store.GiveCoins(1000000, ResourceItemType.Unknown, "debug");
            }
            
            if (!Game.Version.PremiumMode && Game.Store.GetGemsBalance()<100)
            {
                Game.Store.GiveGems(100, ResourceItemType.Unknown, "debug");
            }
                                
            Game.Level.SetCurrentLevelIdToEdit(_level.Level.Id);
            Game.Navigation.LoadEditor(this);
        }

        public void CompleteLevel()
        {
            // Start is called before EndWithSuccess, so the level is begun and then ended as a
            // success with fixed values.
            Game.Level.Start(_level.Level.Id);
            Game.Level.EndWithSuccess(_level.Level.Id, 2, 100);
        }

        public void AllCompleteLevel()
        {
            // Walks the chain from the named level through GetNextLevel, starting and successfully
            // ending each level; the loop stops only when GetNextLevel returns null.
            ILevel level = Game.Level.GetLevel("World_1_Level_1");
            while (level != null)
            {
                Game.Level.Start(level.Id);
                Game.Level.EndWithSuccess(level.Id, 2, 200);
                level = Game.Level.GetNextLevel(level.Id);
            }
        }

        public void LoadOfflineLevels()
        {
            // The handler removes itself on the first response, so each call gets a single
            // notification; the response content is ignored.
            Game.Server.OnLoadOfflineLevel += ServerManager_OnLoadOfflineLevel;
            Game.Server.LoadOfflineLevel(new LoadOfflineLevelRequest());
        }

        public void ShowInterstitial()
        {

            // Needs RequestAdMob to have created the ad first; the ad is shown only once it has
            // loaded.
            Debug.Log("ADMOB isLoaded: " + interstitial.IsLoaded());
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
            }
        }
        public void RequestAdMob()
        {
            // Each request replaces the previous ad object with a new one and loads it; a load
            // failure is only logged through OnAdFailedToLoad.
            interstitial = null;
            string appId = "ca-app-pub-0000000000000000/0000000000";
            interstitial = new InterstitialAd(appId);

            interstitial.OnAdFailedToLoad -= OnAdFailedToLoad;
            interstitial.OnAdFailedToLoad += OnAdFailedToLoad;
            // Create an empty ad request.
            AdRequest request = new AdRequest.Builder().Build();
            // Load the interstitial with the request.
            interstitial.LoadAd(request);

        }

        private void OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
        {
            Debug.Log("ADMOB ERROR " + args.Message);
        }

        private void ServerManager_OnLoadOfflineLevel(object sender, ServerResponse<LoadOfflineLevelResponse> e)
        {
            Game.Server.OnLoadOfflineLevel -= ServerManager_OnLoadOfflineLevel;
        }

        public void LoginToFacebook()
        {
            Game.Fb.Login();
        }

        public void InviteFriends()
        {
        }

        }
}

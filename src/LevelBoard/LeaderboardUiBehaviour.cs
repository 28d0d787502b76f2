/*
 * Shows a level's top-three leaderboard, or a Facebook login prompt when the player is not logged
 * in, and hides itself in premium mode or when no level id is set. Initialize stores the level id
 * and parent UI object, then lays out the panel. SetLeaderboard chooses which panel is active, and
 * it runs again when the leaderboard-changed event fires and after a successful Facebook login.
 * Logging in hooks a login handler that removes itself after one call, pays a one-time coin reward
 * guarded by a stored flag, and asks the server to attach the Facebook account. The attach success
 * and failure handlers each unhook both, and OnDestroy removes every handler.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LeaderboardUiBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Coins paid on the first successful Facebook login; the flag stored under LoginRewardKey
        /// makes the payment one-time and also hides the reward panel once it is set.
        /// </summary>
        private const int LoginRewardValue = 300;
        private const string LoginRewardKey = "Facebook_LoginReward";

        public GameObject placePanel;
        public GameObject emptyPanel;
        public GameObject loginPanel;
        public GameObject loginRewardPanel;
        public LeaderboardPlaceUiBehaviour firstPlace;
        public LeaderboardPlaceUiBehaviour secondPlace;
        public LeaderboardPlaceUiBehaviour thirdPlace;
        public GameObject Band;
        public Sprite AlternativeBackground;
        public RectTransform Button1;
        public RectTransform Button2;
        public RectTransform Button3;

        /// <summary>
        /// Set by Initialize; when it is null or empty, SetLeaderboard deactivates the whole
        /// object.
        /// </summary>
        private string _levelId;
        private bool _loginRequested;
        /// <summary>
        /// Used only as the parent of the cannot-attach popup when the server attach fails.
        /// </summary>
        private IUiObject _parent;

        private GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// SetLeaderboard runs before the band layout, so the layout code still runs even if the
        /// object was just deactivated. With showBand false, the background becomes
        /// AlternativeBackground at native size, the buttons move to fixed heights of -285, -285
        /// and -265, and the place panel moves up 20 units relative to where it already is.
        /// </summary>
        public void Initialize(string levelId, IUiObject parent, bool showBand = true)
        {
            _levelId = levelId;
            _parent = parent;
            SetLeaderboard();

            Band.SetActive(showBand);

            if (!showBand)
            {
                var backGround = GetComponent<Image>();
                backGround.sprite = AlternativeBackground;
                backGround.SetNativeSize();

                Button1.localPosition = new Vector3(Button1.localPosition.x, -285, Button1.localPosition.z);
                Button2.localPosition = new Vector3(Button2.localPosition.x, -285, Button2.localPosition.z);
                Button3.localPosition = new Vector3(Button3.localPosition.x, -265, Button3.localPosition.z);
                placePanel.transform.localPosition = new Vector3(placePanel.transform.localPosition.x, placePanel.transform.localPosition.y + 20, placePanel.transform.localPosition.z);
            }
        }

        void Start()
        {
            // Subscribed in Start and removed in OnDestroy, so leaderboard changes refresh the
            // panels only while the object is alive.
            Game.LevelLeaderboard.OnLevelLeaderboardChanged += Game_Level_OnLevelLeaderboardChanged;
        }

        void OnDestroy()
        {
            Game.LevelLeaderboard.OnLevelLeaderboardChanged -= Game_Level_OnLevelLeaderboardChanged;
            // The login and attach handlers may still be hooked if no callback arrived; removing a
            // handler that is not attached has no effect in C#.
            Game.Fb.OnLoggedIn -= OnFbLoggedIn;
            Game.Server.OnAttachedFacebookSuccess -= Server_OnAttachedFacebookSuccess;
            Game.Server.OnAttachedFacebookFailed -= Server_OnAttachedFacebookFailed;
        }

        private void SetLeaderboard()
        {
            // Premium mode or a missing level id deactivates the object and leaves every panel
            // untouched.
            if (Game.Version.PremiumMode || string.IsNullOrEmpty(_levelId))
            {
                gameObject.SetActive(false);
                return;
            }

            if (!Game.Fb.IsLoggedIn)
            {
                loginPanel.SetActive(true);
                // A missing stored flag reads as false, so the reward panel shows until the reward
                // has been paid.
                loginRewardPanel.SetActive(!Game.Storage.GetStorageBoolean(LoginRewardKey).GetValueOrDefault());
                emptyPanel.SetActive(false);
                placePanel.SetActive(false);
            }
            else
            {
                loginPanel.SetActive(false);
                // Reads the locally held leaderboard; both null and an empty item list lead to the
                // empty panel.
                LevelLeaderboard levelLeaderboard = Game.LevelLeaderboard.GetOfflineLevelLeaderboard(_levelId);

                if (levelLeaderboard != null && levelLeaderboard.Items.Count > 0)
                {
                    emptyPanel.SetActive(false);
                    placePanel.SetActive(true);

                    firstPlace.UpdateContent(levelLeaderboard.Items[0]);

                    // With fewer than three items, the missing places are passed null; for
                    // example, two items fill first and second, and thirdPlace gets null.
                    if (levelLeaderboard.Items.Count > 1)
                        secondPlace.UpdateContent(levelLeaderboard.Items[1]);
                    else
                        secondPlace.UpdateContent(null);

                    if (levelLeaderboard.Items.Count > 2)
                        thirdPlace.UpdateContent(levelLeaderboard.Items[2]);
                    else
                        thirdPlace.UpdateContent(null);
                }
                else
                {
                    emptyPanel.SetActive(true);
                    placePanel.SetActive(false);
                }
            }
        }

        #region BUTTONS

        public void LoginToFacebook()
        {
            _loginRequested = true;
            // Hooked per login request and removed inside OnFbLoggedIn, so it handles exactly one
            // login result.
            Game.Fb.OnLoggedIn += OnFbLoggedIn;
            Game.Fb.Login();
        }

        void OnFbLoggedIn(object sender, EventArgs<bool> e)
        {
            // Unhooks before anything else; a failed login (e.Data false) only records that
            // Facebook is not connected.
            Game.Fb.OnLoggedIn -= OnFbLoggedIn;
            Game.Options.IsConnectedWithFacebook = e.Data;

            if (e.Data)
            {
                // The coins are paid before the flag is written; the flag stops any later login
                // from paying again.
                if (!Game.Storage.GetStorageBoolean(LoginRewardKey).GetValueOrDefault())
                {
                    Game.Store.GiveCoins(LoginRewardValue, ResourceItemType.Fb, "fb");
                    Game.Storage.SetStorageValue(LoginRewardKey, true);
                }

                // Refreshes so the login panel gives way to the leaderboard or to the empty panel.
                SetLeaderboard();

                // Both handlers are hooked before the request is sent, and each one removes both,
                // so only the first outcome is handled.
                Game.Server.OnAttachedFacebookSuccess += Server_OnAttachedFacebookSuccess;
                Game.Server.OnAttachedFacebookFailed += Server_OnAttachedFacebookFailed;

                Game.Server.AttachFacebook(new AttachFacebookRequest(Game.Fb.UserId, Game.Fb.AccessToken,
                    Game.Fb.UserName, Game.Fb.AvatarLink, Game.Fb.Email, null));
            }
        }

        void Server_OnAttachedFacebookSuccess(object sender, ServerResponse<AttachFacebookResponse> e)
        {
            Game.Server.OnAttachedFacebookSuccess -= Server_OnAttachedFacebookSuccess;
            Game.Server.OnAttachedFacebookFailed -= Server_OnAttachedFacebookFailed;
        }

        void Server_OnAttachedFacebookFailed(object sender, System.EventArgs e)
        {
            Game.Server.OnAttachedFacebookSuccess -= Server_OnAttachedFacebookSuccess;
            Game.Server.OnAttachedFacebookFailed -= Server_OnAttachedFacebookFailed;
            
            // Only the failure path shows UI; success just unhooks.
            UiManager.Instance.ShowCannotAttachGameService(_parent);
        }

        public void InviteFriends()
        {
            Game.Fb.Invite();
        }

        #endregion

        #region EVENTS

        void Game_Level_OnLevelLeaderboardChanged(object sender, EventArgs<LevelLeaderboard> e)
        {
            SetLeaderboard();
        }

        #endregion
    }
}

/*
 * Drives one node on the level map: it shows a level's world sprite, number, star panel, active or
 * inactive flag, selection glow, a princess marker, and the photo of a friend currently on that
 * level. Initialize must come first, because every property and refresh reads the stored level.
 * Selecting a node refreshes its images, and controller button A opens the details window for the
 * selected active level. A friend's photo URL is noted during the content update and loaded in the
 * next Update, either from the shared texture cache or by download, which then fills that cache.
 * StartAnimateStars replays the earned stars with sounds and flags the animation while it runs.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.LevelBoard;
using GameAnalyticsSDK;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardItemBehaviour : MonoBehaviour
    {
        public RectTransform RectTransform;

        public Sprite[] levelSprites;

        public Sprite activeFlagSprite;

        public Sprite unactiveFlagSprite;

        public Image levelImage;

        public Image glowImage;

        public Image flagImage;

        public Image princessImage;

        public Button levelButton;

        public Text levelName;

        public LevelBoardStarPanelBehaviour starPanel;

        public Image playerPhoto;

        public GameObject facebookFriend;

        public Transform TowerBaseTransform;

        private ILevel _level;

        private bool _isSelected;

        /// <summary>
        /// Pending photo URL set by UpdateFacebookFriendsData; Update consumes it once and clears
        /// it.
        /// </summary>
        private string _photoUrl;

        private UiManager Ui { 
            get   
            {
                return UiManager.Instance;
            } 
        }

        public ILevel Level
        {
            get
            {
                return _level;
            }
            private set
            {
                _level = value;
            }
        }

        /// <summary>
        /// The setter refreshes the images, so the glow follows the selection.
        /// </summary>
        public bool IsSelected 
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                SetImageSprite();
            }
        }
        /// <summary>
        /// Asked from the level manager on each read rather than cached, so it needs Initialize to
        /// have set the level.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return GameManager.Instance.Level.CanStart(_level.Id);
            }
        }

        public bool HasPrincess
        {
            get
            {
                return GameManager.Instance.Level.HasPrincess(_level.Id);
            }
        }

        /// <summary>
        /// True while AnimateStars runs with a star panel present; it goes back to false when the
        /// sequence ends.
        /// </summary>
        public bool CompleteAnimationInProgress
        {
            get;
            private set;
        }

        private void SetImageSprite()
        {
            if (levelImage != null)
            {
                // The sprite is chosen by world number. For example, world 2 uses sprite index 1,
                // and world 5 with three sprites is clamped to index 2.
                int spriteIndex = GetSpriteIndex(_level.WorldNumber);
                if (levelSprites != null && levelSprites.Length > spriteIndex && levelSprites.Length > 0)
                {
                    levelImage.sprite = levelSprites[spriteIndex];
                    levelImage.SetNativeSize();
                }
            }


            if (glowImage != null)
            {
                glowImage.gameObject.SetActive(IsSelected);
            }


            if (princessImage != null)
            {
                princessImage.gameObject.SetActive(HasPrincess);
            }

            // The active flag marks a level the player can start now.
            if (IsActive)
            {
                flagImage.sprite = activeFlagSprite;
            }
            else
            {
                flagImage.sprite = unactiveFlagSprite;
            } 
        }

        public void Start()
        {
            // Every item subscribes to button A, but OnShowLevelDatails only opens details for the
            // selected level, when it is active and no modal is up.
            XBoxControllerManager.Instance.ButtonAPressed += OnShowLevelDatails;
        }

        public void OnDestroy()
        {
            XBoxControllerManager.Instance.ButtonAPressed -= OnShowLevelDatails;
        }

        public void Update()
        {
            if (_photoUrl != null)
            {
                LoadProfileImage();

                _photoUrl = null;
            }
        }

        /// <summary>
        /// Setting IsSelected already runs SetImageSprite once, and UpdateContent runs it again
        /// after the level data is set. A null star count is treated as 0 and cast to
        /// LevelBoardStars.
        /// </summary>
        public void Initialize(ILevel level)
        {
            Level = level;
            IsSelected = false;         
            
            int spriteIndex = GetSpriteIndex(Level.WorldNumber);
            
            int starsCount = Level.Stars ?? 0;

            if (starPanel!=null)
            {
                starPanel.Initialize((LevelBoardStars)starsCount, spriteIndex); 
            }

            UpdateContent(Level, spriteIndex);            
        }

        public void StartAnimateStars()
        {
            int starsCount = Level.Stars ?? 0;
            StartCoroutine(AnimateStars(starsCount));
        }

        /// <summary>
        /// Resets the panel to no stars, then adds one star every 0.5 s with its own sound. For
        /// example, two stars give: none, then 0.5 s, one star, then 0.5 s, two stars, then 0.5 s
        /// and the unlock sound. The unlock sound plays even when there is no star panel.
        /// </summary>
        IEnumerator AnimateStars(int numberOfStars)
        {
            if (starPanel!=null)
            {
                CompleteAnimationInProgress = true;
                starPanel.UpdateContent(LevelBoardStars.NoStars);
                yield return new WaitForSeconds(0.5f);

                if (numberOfStars>0)
                {
                    SoundController.Instance.PlayLevelOneStar();
                    starPanel.UpdateContent(LevelBoardStars.OneStar);
                    yield return new WaitForSeconds(0.5f);
                }

                if (numberOfStars>1)
                {
                    SoundController.Instance.PlayLevelTwoStars();
                    starPanel.UpdateContent(LevelBoardStars.TwoStars);
                    yield return new WaitForSeconds(0.5f);
                }

                if (numberOfStars>2)
                {
                    SoundController.Instance.PlayLevelThreeStars();
                    starPanel.UpdateContent(LevelBoardStars.ThreeStars);
                    yield return new WaitForSeconds(0.5f);
                }
            }


            SoundController.Instance.PlayLevelUnlocked();

            CompleteAnimationInProgress = false;
        }

        private void UpdateContent(ILevel level, int spriteIndex)
        {
            // A null level leaves the node unchanged.
            if (level == null)
            {
                return;
            }

            UpdateLevelData(level, spriteIndex);
            UpdateFacebookFriendsData(level.Id);
        }

        private void UpdateLevelData(ILevel level, int spriteIndex)
        {
            if (levelName != null)
            {
                levelName.text = level.Number.ToString();
            }

            if (levelButton != null)
            {
                // The button works only for a level the player can start.
                levelButton.enabled = GameManager.Instance.Level.CanStart(level.Id);
            }


            SetImageSprite();            

        }

        /// <summary>
        /// Worlds count from 1, so the index is the world number minus one, clamped to the last
        /// sprite.
        /// </summary>
        private int GetSpriteIndex(int worldNumber)
        {
            int spriteIndex = worldNumber-1;

            if (spriteIndex > levelSprites.Length-1)
            {
                spriteIndex = levelSprites.Length-1;
            }

            return spriteIndex;

        }


        private void UpdateFacebookFriendsData(string levelId)
        {
            if (facebookFriend == null) return;
            // The friend marker is hidden first, so it stays hidden when no friend matches.
            facebookFriend.gameObject.SetActive(false);

            List<FriendData> friends = GameManager.Instance.Friend.GetFriends();
            if (friends != null)
            {
                foreach (FriendData friend in friends)
                {
                    // Only the first friend whose current offline level is this one and who has
                    // Facebook data is used; the photo itself is loaded later in Update.
                    if (friend.SummaryFriendData != null &&
                        friend.SummaryFriendData.CurrentOfflineLevel == levelId &&
                        friend.ExternalData != null && friend.ExternalData.Facebook != null)
                    
                    {
                        _photoUrl = friend.ExternalData.Facebook.PictureUrl;
                        facebookFriend.gameObject.SetActive(true);
                        break;
                    }
                }
            }           
        }

        void OnShowLevelDatails(object sender, System.EventArgs args)
        {
            // Every node hears button A, but only the selected, startable node acts, and only
            // while no modal is open.
            if (IsSelected && IsActive && !UiManager.Instance.IsActive(UiObjectType.Modal))
            {
                ShowLevelItemDetalis();
            }
        }

        void LoadProfileImage()
        {
            Texture2D texture;
            // The shared cache is keyed by URL, so nodes showing the same friend reuse one
            // texture.
            if (GameManager.ProfileTextures.TryGetValue(_photoUrl, out texture))
            {
                SetProfileImageTexture(texture);
            }
            else
            {
                StartCoroutine(RealLoadProfileImage(_photoUrl));
            }
        }

        private void SetProfileImageTexture(Texture2D texture)
        {
            if (playerPhoto == null) return;
            // Uses the whole texture with a centred pivot.
            playerPhoto.sprite = Sprite.Create(texture,
                new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        }

        IEnumerator RealLoadProfileImage(string url)
        {
            WWW www = new WWW(url);
                    
            yield return www;
            // On error the message is logged and nothing is cached, so a later refresh tries the
            // download again.
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log(www.error);
            }
            else
            {
                Texture2D texture = www.texture;
                SetProfileImageTexture(texture);
                // Two nodes may fetch the same URL at once, so the cache entry is overwritten
                // rather than added.
                GameManager.ProfileTextures[url] = texture;
            }
        }

        public void ShowLevelItemDetalis()
        {
            LevelBoardDetailsUiBehaviour detailsUi = Ui.LevelDetailsUi;
            // LevelMap mode with a null point result makes the window show the stored score and
            // stars, and lets its Hide simply close it.
            detailsUi.UpdateContent(new LevelBoardDetails(Level, LevelBoardDetailsMode.LevelMap, null));
            Ui.ShowUiObjectWithParentOfType(detailsUi, UiObjectType.FtuxFullScreen, true);
        }
    }
}

/*
 * Combines a primary ad provider with separate interstitial and rewarded-video fallbacks and
 * decides when interstitials may appear. Each Show call tries the primary first, then the
 * fallback. Interstitials also need ads not removed, a stored flag set once a level numbered 4 or
 * higher is completed, and either an unshown start-of-session ad or enough executor-scene loads
 * since the last one. Initialize loads the counter and the flag from storage.
 */
using Passage.Assets.Scripts.Ftux;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Passage.Assets.Scripts.GameManagment
{
    public class GameAdvertisementManager : IAdvertisementManager
    {
        /// <summary>
        /// Storage keys that keep the gameplay counter and the unlock flag across sessions.
        /// </summary>
        private const string GameplayWithoutInterstitialKey = "AdvertisementManager_GameplayWithoutInterstitial";
        private const string CanShowInterstitialKey = "AdvertisementManager_CanShowInterstitial";
        private const int InterstitialMinimumLevelAvailable = 4;

        private readonly IAdvertisementManager _advertisementManager;
        private readonly IAdvertisementManager _interstitialManager;
        private readonly IAdvertisementManager _rewardedVideoManager;
        private readonly IStorageManager _storageManager;
        private readonly IConfigManager _configManager;
        private readonly ILevelManager _levelManager;
        private readonly IOptionsManager _optionsManager;
        private readonly IEventRaiser _eventRaiser;

        private int _gameplayWithoutInterstitial;
        private bool _canShowInterstitial;
        /// <summary>
        /// Set once any interstitial finishes and cleared only by Initialize; it gates the
        /// start-of-session interstitial.
        /// </summary>
        private bool _isInitShowed;

        public event System.EventHandler<System.EventArgs> OnInterstitialFinished;
        public event System.EventHandler<EventArgs<bool>> OnRewarderVideoFinished;

        public GameAdvertisementManager(IAdvertisementManager advertisementManager, IAdvertisementManager intersitialManager, IAdvertisementManager rewardedVideoManager, IStorageManager storageManager, IConfigManager configManager, ILevelManager levelManager, IOptionsManager optionsManager, IEventRaiser eventRaiser)
        {
            _advertisementManager = advertisementManager;
            // The primary provider feeds both events. Each fallback is wired only to its own kind.
            _advertisementManager.OnInterstitialFinished += AdvertisementManager_OnInterstitialFinished;
            _advertisementManager.OnRewarderVideoFinished += AdvertisementManager_OnRewarderVideoFinished;

            _interstitialManager = intersitialManager;
            _interstitialManager.OnInterstitialFinished += AdvertisementManager_OnInterstitialFinished;

            _rewardedVideoManager = rewardedVideoManager;
            _rewardedVideoManager.OnRewarderVideoFinished += AdvertisementManager_OnRewarderVideoFinished;

            _storageManager = storageManager;
            _configManager = configManager;

            _levelManager = levelManager;
            _levelManager.OnLevelCompleted += LevelManager_OnLevelCompleted;

            _optionsManager = optionsManager;
            _eventRaiser = eventRaiser;

            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }

        public void Initialize()
        {
            _advertisementManager.Initialize();
            _interstitialManager.Initialize();
            _rewardedVideoManager.Initialize();

            // If a key is missing, storage is given the default (0 or false), which is also
            // returned.
            _gameplayWithoutInterstitial = _storageManager.GetIntOrSetDefault(GameplayWithoutInterstitialKey, 0);
            _canShowInterstitial = _storageManager.GetBooleanOrSetDefault(CanShowInterstitialKey, false);

            _isInitShowed = false;
        }

        public void Startup()
        {
            _advertisementManager.Startup();
            _interstitialManager.Startup();
            _rewardedVideoManager.Startup();
        }

        public void ShowInterstitial()
        {
            if (IsInterstitialAvailable())
            {
                if (_advertisementManager.IsInterstitialAvailable())
                {
                    _advertisementManager.ShowInterstitial();
                }
                else if (_interstitialManager.IsInterstitialAvailable())
                {
                    _interstitialManager.ShowInterstitial();
                }
            }
        }

        public bool IsInterstitialAvailable()
        {
            var hasInterstitial = _advertisementManager.IsInterstitialAvailable() || _interstitialManager.IsInterstitialAvailable();
            // The count path passes once the counter reaches the configured gap; e.g. with a gap
            // of 3, counts 0–2 fail and 3 passes. A gap of 0 or less turns this path off, leaving
            // only the start-of-session path.
            var isInterstitialAvailable =
                hasInterstitial &&
                !_optionsManager.IsAdsRemoved &&
                _canShowInterstitial &&
                (
                    (_configManager.InterstitialShowOnStart && !_isInitShowed) ||
                    (_configManager.InterstitialGameplayBetweenShow > 0 && !(_gameplayWithoutInterstitial < _configManager.InterstitialGameplayBetweenShow))
                );
            Debug.Log(string.Format("IsInterstitialAvailable: {0}; InterstitialShowOnStart:{1}; _canShowInterstitial:{2}; _isInitShowed:{3}; InterstitialGameplayBetweenShow: {4}; _gameplayWithoutInterstitial:{5}; _optionsManager.IsAdsRemoved: {6}",
                hasInterstitial, _configManager.InterstitialShowOnStart, _canShowInterstitial, _isInitShowed, _configManager.InterstitialGameplayBetweenShow, _gameplayWithoutInterstitial, _optionsManager.IsAdsRemoved));

            return isInterstitialAvailable;
        }

        public void ShowRewardedVideo()
        {
            if (IsRewardedVideoAvailable())
            {
                if (_advertisementManager.IsRewardedVideoAvailable())
                {
                    _advertisementManager.ShowRewardedVideo();
                }
                else if (_rewardedVideoManager.IsRewardedVideoAvailable())
                {
                    _rewardedVideoManager.ShowRewardedVideo();
                }
            }
        }

        public bool IsRewardedVideoAvailable()
        {
            return _advertisementManager.IsRewardedVideoAvailable() || _rewardedVideoManager.IsRewardedVideoAvailable();
        }

        private void AdvertisementManager_OnInterstitialFinished(object sender, System.EventArgs e)
        {
            _isInitShowed = true;
            // A finished interstitial marks the start-of-session ad as shown and restarts the
            // count, so the next one needs the full gap.
            ResetGameplayWithoutInterstitial();

            _eventRaiser.RaiseEvent(OnInterstitialFinished, () => e);
        }

        private void AdvertisementManager_OnRewarderVideoFinished(object sender, EventArgs<bool> e)
        {
            _eventRaiser.RaiseEvent(OnRewarderVideoFinished, () => e);
        }

        private void LevelManager_OnLevelCompleted(object sender, EventArgs<Model.ILevel> e)
        {
            // The unlock is stored and is never set back to false here.
            if (e.Data.Number >= InterstitialMinimumLevelAvailable)
            {
                _canShowInterstitial = true;
                _storageManager.SetStorageValue(CanShowInterstitialKey, _canShowInterstitial);
            }
        }

        private void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            // Each load of the executor scene counts as one gameplay toward the interstitial gap.
            if (arg0.name == nameof(ScenesUiSortings.PassageBoardExecutorScene))
            {
                IncrementGameplayWithoutInterstitial();
            }
        }

        private void IncrementGameplayWithoutInterstitial()
        {
            _gameplayWithoutInterstitial++;
            _storageManager.SetStorageValue(GameplayWithoutInterstitialKey, _gameplayWithoutInterstitial);
        }

        private void ResetGameplayWithoutInterstitial()
        {
            _gameplayWithoutInterstitial = 0;
            _storageManager.SetStorageValue(GameplayWithoutInterstitialKey, _gameplayWithoutInterstitial);
        }
    }
}


/*
 * Decides when to ask the player to rate the app, keeping two boolean flags in persistent storage.
 * Reaching level 10 or 15 sets the can-show flag unless rating is already done.
 * CanShowAppRatingQuestion also requires a non-empty store URL from config, and SetAppRatingDone
 * or DisableAppRatingCanShow turn the prompt off.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class RatingAppManager : IRatingAppManager
    {
        public RatingAppManager(IStorageManager storageManager, IConfigManager configManager)
        {
            _storageManager = storageManager;
            _configManager = configManager;
        }

        private const string IsAppRatingDoneKey = "IsAppRatingDoneKey";
        private const string IsAppRatingCanShowKey = "IsAppRatingCanShowKey";

        private readonly IStorageManager _storageManager;
        private readonly IConfigManager _configManager;

        /// <summary>
        /// Levels other than 10 and 15 leave the flag untouched, so disabling it after level 10
        /// keeps the prompt hidden until level 15 sets it again.
        /// </summary>
        public void CheckAndSetIsAppRatingCanShow(int levelNumber)
        {
            if (levelNumber == 10 || levelNumber == 15)
            {
                if (!IsAppRatingDone())
                {
                    _storageManager.SetStorageValue(IsAppRatingCanShowKey, true);
                }
            }
        }

        public bool CanShowAppRatingQuestion()
        {
            return !string.IsNullOrEmpty(GetRatingAppUrl()) && !IsAppRatingDone() && IsAppRatingCanShow();
        }

        public void SetAppRatingDone()
        {
            _storageManager.SetStorageValue(IsAppRatingDoneKey, true);
        }

        public void DisableAppRatingCanShow()
        {
            _storageManager.SetStorageValue(IsAppRatingCanShowKey, false);
        }

        public string GetRatingAppUrl()
        {
            return _configManager.GooglePlayAppUrl;
        }

        private bool IsAppRatingDone()
        {
            // A missing key is stored and read as false, so a fresh install counts as not rated.
            return _storageManager.GetBooleanOrSetDefault(IsAppRatingDoneKey, false);
        }

        private bool IsAppRatingCanShow()
        {
            return _storageManager.GetBooleanOrSetDefault(IsAppRatingCanShowKey, false);
        }
    }
}

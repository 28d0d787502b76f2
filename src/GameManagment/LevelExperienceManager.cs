/*
 * Turns the stars earned in a level into experience, granted through the store manager and scaled
 * by stars / 3 and a config multiplier.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelExperienceManager : ILevelExperienceManager
    {
        private readonly IStoreManager _storeManager;
        private readonly IConfigManager _configManager;

        public LevelExperienceManager(IStoreManager storeManager, IConfigManager configManager)
        {
            _storeManager = storeManager;
            _configManager = configManager;
        }

        /// <summary>
        /// Only a first completion earns experience. Example: level 6 with 2 stars and a multiplier
        /// of 10 gives 6 * 0.667 * 10 = 40. A level completed before gives 0, and the store is not
        /// called.
        /// </summary>
        public int GiveExperienceForOfflineLevel(bool isLevelCompletedBefore, int levelNumber, int stars)
        {
            var experienceGiven = 0;
            if (!isLevelCompletedBefore)
            {
                var experienceMultiplier = GetExperienceMultiplier(stars);
                experienceGiven = (int)Math.Round(levelNumber * experienceMultiplier * _configManager.ExperienceOfflineLevelMultiplier);
                _storeManager.GiveExperience(experienceGiven, ResourceItemType.Level, "experience");
            }

            return experienceGiven;
        }

        /// <summary>
        /// Every online run pays, scaled by the playerRating passed in rather than by a level
        /// number; Math.Round on the double product rounds halves to the nearest even integer.
        /// </summary>
        public int GiveExperienceForOnlineLevel(int playerRating, int stars)
        {
            var experienceMultiplier = GetExperienceMultiplier(stars);
            var experienceGiven = (int)Math.Round(playerRating * experienceMultiplier * _configManager.ExperienceOnlineLevelMultiplier);
            _storeManager.GiveExperience(experienceGiven, ResourceItemType.Challange, "experience");
            return experienceGiven;
        }

        private float GetExperienceMultiplier(int stars)
        {
            return (float)stars / 3;
        }
    }
}

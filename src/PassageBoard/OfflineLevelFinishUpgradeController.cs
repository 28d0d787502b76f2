/*
 * Singleton that checks whether a cached pending upgrade has finished for a given object and, if
 * so, raises that object's level. LoadUpgradeObjectInfo must run first to copy the pending upgrade
 * from the inventory. GetLevelWithUpgradeCheck then compares guids against that cached pair.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard
{
    public class OfflineLevelFinishUpgradeController
    {
        #region Property Members

        /// <summary>
        /// The default pair has a null key, so before loading no guid matches and levels pass
        /// through unchanged.
        /// </summary>
        private KeyValuePair<string, TimeSpan> _upgradingObject = new KeyValuePair<string, TimeSpan>();

        #endregion

        #region Constructor

        private OfflineLevelFinishUpgradeController()
        {}

        #endregion

        #region Set APIs

        public void LoadUpgradeObjectInfo()
        {
            _upgradingObject = GameManager.Instance.Inventory.GetUpgradeObjectInfo();
        }

        #endregion

        #region Get APIs

        public int GetLevelWithUpgradeCheck(string guid, int currentLevel)
        {
            if (!string.IsNullOrEmpty(_upgradingObject.Key) && _upgradingObject.Key == guid)
            {
                // Zero marks a finished upgrade: the inventory record is reset and the offline
                // level being edited gets the new level. Example: currentLevel 2 returns 3, even
                // when no offline level is found or the update reports false. The cached pair
                // stays until it is reloaded.
                if (_upgradingObject.Value == TimeSpan.Zero)
                {
                    GameManager.Instance.Inventory.ResetUpgradeObject();

                    LevelComplexInfo offlineLevel =
                        GameManager.Instance.Level.GetOfflineLevel(GameManager.Instance.Level.GetCurrentLevelIdToEdit());

                    if (offlineLevel != null)
                    {
                        if (offlineLevel.Level.LevelDefinition.UpdageObjectLevel(guid, currentLevel + 1))
                        {
                            LevelManagement.LevelLoader.Instance.SetLevelEditToPlay(offlineLevel);
                        }
                    }

                    BoardEditorInfo.Instance.UpgradedObjectGuid = _upgradingObject.Key;

                    return currentLevel + 1;
                }
                else
                {
                    // Unfinished upgrade: the object is only flagged as upgrading, and its level
                    // is returned unchanged.
                    BoardEditorInfo.Instance.UpgradingObjectGuid = _upgradingObject.Key;
                }
            }

            return currentLevel;
        }

        #endregion

        #region Instance

        public static readonly OfflineLevelFinishUpgradeController Instance =
            new OfflineLevelFinishUpgradeController();

        #endregion
    }
}

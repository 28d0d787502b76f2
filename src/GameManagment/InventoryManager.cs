/*
 * Holds the board object catalogue the server sends and the player's standing in it, persisting
 * all of it except the focus name through the storage manager. The constructor restores the free
 * set, the imposed list and the catalogue; Initialize replaces the catalogue. Every change to the
 * completed level, imposed names or free names ends in UpdateStates, which recomputes each item's
 * Locked and IsFree flags from those three sources. The upgrade slot and the newly unlocked name
 * are read straight from storage each time, while the focus name lives only in memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// Keeps the server's board object catalogue in storage, and the player's state of it: which
    /// objects are unlocked (by campaign progress or imposed), which are free, the one object being
    /// upgraded and the object newly unlocked by the last level.
    /// </summary>
    public class InventoryManager : IInventoryManager
    {
        /// <summary>
        /// Storage keys; renaming one leaves values saved under the old key unread.
        /// </summary>
        private const string InventoryKey = "Inventory_BoardObjectInventory";
        private const string IsInventoryLoadedKey = "Inventory_IsBoardObjectInventoryLoaded";
        private const string FreeObjectsKey = "Inventory_FreeObjects";
        private const string ImposedToUnlockKey = "Inventory_ImposedToUnlock";
        private const string CompletedLevelNumberKey = "Inventory_CompletedLevelNumber";
        private const string NewBoardObjectUnlockedKey = "Inventory_NewBoardObjectUnlocked";
        private const string UpgradeObjectGuidKey = "Inventory_UpgradeObjectGuid";
        private const string UpgradeObjectEndTimeKey = "Inventory_UpgradeObjectEndTime";

        private readonly IStorageManager _storageManager;
        private readonly ISerializer _serializer;
        private readonly ITimeManager _timeManager;
        private readonly IVersionManager _versionManager;

        private HashSet<string> _freeObjects;
        /// <summary>
        /// Kept only in memory, so it is lost whenever the manager is rebuilt.
        /// </summary>
        private string _boardObjectToFocus;

        public InventoryManager(IStorageManager storageManager, ISerializer serializer, ITimeManager timeManager, IVersionManager versionManager)
        {
            _storageManager = storageManager;
            _serializer = serializer;
            _timeManager = timeManager;
            _versionManager = versionManager;

            // The free set and the imposed list must be loaded before SetItems, because SetItems
            // runs UpdateStates, which reads both; a null deserialization result falls back to an
            // empty collection.
            _freeObjects = _serializer.Deserialize<HashSet<string>>(_storageManager.GetStorageString(FreeObjectsKey)) ?? new HashSet<string>();
            ImposedToUnlockInvenotryNames = _serializer.Deserialize<List<string>>(_storageManager.GetStorageString(ImposedToUnlockKey)) ?? new List<string>();
            SetItems(_serializer.Deserialize<BoardObjectInventoryItem[]>(_storageManager.GetStorageString(InventoryKey)));
        }

        public bool IsBoardObjectInventoryLoaded
        {
            // False until Initialize has stored a non-null catalogue; a missing flag reads as
            // false.
            get { return _storageManager.GetStorageBoolean(IsInventoryLoadedKey).GetValueOrDefault(); }
        }

        public List<InventoryBoardObject> InventoryItems { get; private set; }

        public List<string> ImposedToUnlockInvenotryNames { get; private set; }

        public void Initialize(BoardObjectInventoryItem[] boardObjectInventory)
        {
            // A null catalogue is ignored, leaving the stored catalogue, the flag and the current
            // items as they were.
            if (boardObjectInventory == null)
            {
                return;
            }
            _storageManager.SetStorageValue(InventoryKey, _serializer.Serialize(boardObjectInventory));
            _storageManager.SetStorageValue(IsInventoryLoadedKey, true);
            SetItems(boardObjectInventory);
        }

        public InventoryBoardObject GetInventoryBoardObject(string name)
        {
            // Returns null for an unknown name; with duplicate names the one of lowest Order is
            // returned, since the list is sorted.
            return InventoryItems.FirstOrDefault(x => x.Name == name);
        }

        public void UpgradeObject(string guid, int waitingTime)
        {
            // Only one object can be upgrading: a new call overwrites the previous guid and end
            // time. Without an upgrade timer the end is the current server time, so the wait reads
            // as zero at once; otherwise a waitingTime of 600 ends ten minutes after it.
            var seconds = _versionManager.ObjectUpgradeHasTime ? waitingTime : 0;
            _storageManager.SetStorageValue(UpgradeObjectGuidKey, guid);
            _storageManager.SetStorageValue(UpgradeObjectEndTimeKey, _timeManager.GetServerTime().AddSeconds(seconds));
        }

        /// <summary>
        /// The key is null when nothing is being upgraded; the value is zero once the wait is over.
        /// </summary>
        public KeyValuePair<string, TimeSpan> GetUpgradeObjectInfo()
        {
            var guid = _storageManager.GetStorageString(UpgradeObjectGuidKey);
            var endTime = _storageManager.GetStorageTimeStamp(UpgradeObjectEndTimeKey);
            if (string.IsNullOrEmpty(guid) || !endTime.HasValue)
            {
                return new KeyValuePair<string, TimeSpan>(null, TimeSpan.Zero);
            }
            // Example: an end of 12:10 at server time 12:04 gives 6 minutes; at 12:15 the negative
            // difference is clamped to zero.
            var left = endTime.Value - _timeManager.GetServerTime();
            return new KeyValuePair<string, TimeSpan>(guid, left > TimeSpan.Zero ? left : TimeSpan.Zero);
        }

        public void ResetUpgradeObject()
        {
            _storageManager.RemoveStorageValue(UpgradeObjectGuidKey);
            _storageManager.RemoveStorageValue(UpgradeObjectEndTimeKey);
        }

        public void AddToImposedList(string objectName)
        {
            // Duplicate names are ignored; a new one is saved and the states are recomputed so the
            // item unlocks at once.
            if (!ImposedToUnlockInvenotryNames.Contains(objectName))
            {
                ImposedToUnlockInvenotryNames.Add(objectName);
                _storageManager.SetStorageValue(ImposedToUnlockKey, _serializer.Serialize(ImposedToUnlockInvenotryNames));
                UpdateStates();
            }
        }

        public void AddFreeObject(string objectName)
        {
            // HashSet.Add returns false for a name already present, which skips the save.
            if (_freeObjects.Add(objectName))
            {
                SaveFreeObjects();
            }
        }

        public void RemoveFreeObject(string objectName)
        {
            if (_freeObjects.Remove(objectName))
            {
                SaveFreeObjects();
            }
        }

        public bool CheckIsFreeObject(string objectName)
        {
            return _freeObjects.Contains(objectName);
        }

        /// <summary>
        /// Completing level levelNumber opens level levelNumber + 1 and the objects available from
        /// it; the first of them (by order) is remembered as the newly unlocked one.
        /// </summary>
        public void CheckAndSetNewBoardObjectUnlocked(int levelNumber)
        {
            // A missing value reads as 0. Replaying a level at or below the stored number changes
            // nothing, so the same unlock is not recorded twice.
            var completedLevelNumber = _storageManager.GetStorageInt(CompletedLevelNumberKey).GetValueOrDefault();
            if (levelNumber <= completedLevelNumber)
            {
                return;
            }

            // The pick must happen before UpdateStates, while the objects it opens are still
            // Locked. Example: stored 3 and levelNumber 4 select among locked items with
            // LevelAvailable up to 5; with levelNumber 6, items from 5 to 7 qualify but only the
            // one of lowest Order is named.
            var unlocked = InventoryItems
                .Where(x => x.Locked && x.LevelAvailable <= levelNumber + 1)
                .OrderBy(x => x.Order)
                .FirstOrDefault();
            _storageManager.SetStorageValue(CompletedLevelNumberKey, levelNumber);
            UpdateStates();

            // When nothing opens, a name stored earlier and not yet removed stays in storage.
            if (unlocked != null)
            {
                _storageManager.SetStorageValue(NewBoardObjectUnlockedKey, unlocked.Name);
            }
        }

        public bool IsNewBoardObjectUnlocked()
        {
            return !string.IsNullOrEmpty(GetNewBoardObjectUnlocked());
        }

        public string GetNewBoardObjectUnlocked()
        {
            return _storageManager.GetStorageString(NewBoardObjectUnlockedKey);
        }

        public void RemoveNewBoardObjectUnlocked()
        {
            _storageManager.RemoveStorageValue(NewBoardObjectUnlockedKey);
        }

        public void SetBoardObjectToFocus(string name)
        {
            _boardObjectToFocus = name;
        }

        public string GetBoardObjectToFocus()
        {
            return _boardObjectToFocus;
        }

        private void SetItems(BoardObjectInventoryItem[] items)
        {
            // A null array gives an empty list; items are sorted by Order once here, so lookups
            // and the unlock pick see that order.
            InventoryItems = (items ?? new BoardObjectInventoryItem[0])
                .OrderBy(x => x.Order)
                .Select(x => new InventoryBoardObject(x))
                .ToList();
            UpdateStates();
        }

        private void UpdateStates()
        {
            // Objects available from level 1 are open from the start.
            var reachedLevelNumber = _storageManager.GetStorageInt(CompletedLevelNumberKey).GetValueOrDefault() + 1;
            foreach (var item in InventoryItems)
            {
                // Example: completed level 3 gives reached level 4; an item with LevelAvailable 5
                // stays locked unless its name is imposed, while one with 4 is open.
                item.Locked = item.LevelAvailable > reachedLevelNumber && !ImposedToUnlockInvenotryNames.Contains(item.Name);
                item.IsFree = _freeObjects.Contains(item.Name);
            }
        }

        /// <summary>
        /// Saving also recomputes the states, so each item's IsFree follows the change.
        /// </summary>
        private void SaveFreeObjects()
        {
            _storageManager.SetStorageValue(FreeObjectsKey, _serializer.Serialize(_freeObjects));
            UpdateStates();
        }
    }
}

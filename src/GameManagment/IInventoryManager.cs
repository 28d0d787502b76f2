/*
 * Declares the board object inventory, where items are looked up by name. Upgrade info comes back
 * as a single name and TimeSpan pair, and UpgradeObject takes a guid with a waiting time. Separate
 * calls track free, imposed and newly unlocked object names.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Server;
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IInventoryManager
    {
        bool IsBoardObjectInventoryLoaded { get; }

        InventoryBoardObject GetInventoryBoardObject(string name);
        List<InventoryBoardObject> InventoryItems { get; }
        List<string> ImposedToUnlockInvenotryNames { get; }
        void UpgradeObject(string guid, int waitingTime);
        void Initialize(BoardObjectInventoryItem[] boardObjectInventory);
        KeyValuePair<string, TimeSpan> GetUpgradeObjectInfo();
        void ResetUpgradeObject();
        void AddToImposedList(string objectName);

        void AddFreeObject(string objectName);
        void RemoveFreeObject(string objectName);

        bool CheckIsFreeObject(string objectName);

        /// <summary>
        /// The new-unlock calls work as a set: one checks against a level number, and the others
        /// test, read and clear the result.
        /// </summary>
        void CheckAndSetNewBoardObjectUnlocked(int levelNumber);
        bool IsNewBoardObjectUnlocked();
        string GetNewBoardObjectUnlocked();
        void RemoveNewBoardObjectUnlocked();

        void SetBoardObjectToFocus(string name);
        string GetBoardObjectToFocus();
    }
}

/*
 * Sleeping princesses and their chambers: lists them, counts all, empty and extra chambers
 * available, and sums princess points. A new one is saved by rank, one is woken by guid, and
 * others are removed, sped up by thirty minutes or have wake-up times refreshed; extra chambers
 * can be bought. OnWakeUpSleepingPrincess notifies listeners.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPrincessManager
    {
        event EventHandler<System.EventArgs> OnWakeUpSleepingPrincess;

        List<SleepingPrincessInfo> GetSleepingPrincesses();
        int GetChambersCount();
        int GetEmptyChambers();
        int GetAvailableExtraChambers();

        int GetPrincessPoints();

        void SaveSleepingPrincess(int princessRank);

        /// <summary>
        /// Wakes by a guid string, while removal and the thirty-minute skip take the whole
        /// SleepingPrincessInfo.
        /// </summary>
        void WakeUpSleepingPrincess(string guid);

        /// <summary>
        /// Works on a whole list at once rather than one princess.
        /// </summary>
        void ForceUpdateWakeUpTime(List<SleepingPrincessInfo> sleepingPrincesses);

        void RemoveSleepingPrincess(SleepingPrincessInfo sleepingPrincess);

        void Skip30MinutesSleepingPrincess(SleepingPrincessInfo sleepingPrincess);

        void PurchaseExtraChamber();
    }
}

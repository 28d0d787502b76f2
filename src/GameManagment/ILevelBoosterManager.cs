/*
 * Declares counts for three booster kinds, each with add and remove calls. Only the ghost add call
 * takes a count, and BoosterCountChange carries the affected BoosterTypes value.
 */
using System;
using Passage.Assets.Scripts.LevelBoard;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelBoosterManager
    {
        event EventHandler<EventArgs<BoosterTypes>> BoosterCountChange;

        int LevelToEnabledBooster { get; }
        int GetBoosterPrice(BoosterTypes type);
        void AddGhostBooster(int count);
        void AddDoubleCoinsBooster();
        void AddDoubleEnergyBooster();
        void RemoveGhostBooster();
        void RemoveDoubleCoinsBooster();
        void RemoveDoubleEnergyBooster();
        int GetGhostCount();
        int GetDoubleCoinsCount();
        int GetDoubleEnergyCount();
    }
}

/*
 * Shows the wake-up reward for a princess rank, with an optional parent UI and an OK callback,
 * both null by default.
 */
using System;
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPrincessWakeUpRewardManager
    {
        void ShowWakeUpReward(int princessRank, IUiObject parentUi = null, Action okCallback = null);
    }
}

/*
 * Returns the player's PlayerData through one method.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPlayerManager
    {
        PlayerData GetPlayerData();
    }
}

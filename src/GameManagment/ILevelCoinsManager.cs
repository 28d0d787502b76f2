/*
 * Declares coin awards for offline and online levels, keyed by level id or player id. Each call
 * takes three int figures and returns an int.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILevelCoinsManager
    {
        int GiveCoinsForOfflineLevel(string levelId, int collectedCoinsValue, int coinsAmmount, int coinsValue);
        int GiveCoinsForOnlineLevel(string playerId, int collectedCoinsValue, int coinsAmmount, int coisValue);
    }
}

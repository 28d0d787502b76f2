/*
 * Sync status: read-only flags for whether sync has happened and whether each data set is loaded
 * (offline levels, leaderboards, board object inventory, customization, friends, castle
 * properties, princess balance, defense log, configs, products, statistics). Initialize is its
 * only method.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IServerSynchronizationManager
    {
        bool WasSynced { get; }        
        bool IsLoadOfflineLevels { get; }
        bool IsLoadLeaderboards { get; }
        bool IsLoadBoardObjectInventory { get; }
        bool IsLoadPlayerCustomization { get; }
        bool IsLoadFriends { get; }
        bool IsLoadCastleProperties { get; }
        bool IsLoadPrincessBalance { get; }
        bool IsLoadDefenseLog { get; }
        bool IsLoadConfigs { get; }
        bool IsLoadProducts { get; }
        bool IsLoadPlayerStatistics { get; }
        void Initialize();
    }
}

/*
 * Level kinds: offline, online, revenge, replay, offline or online ghost mode, and fake online
 * attack or revenge.
 */
namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    public enum LevelType
    {
        Offline,
        Online,
        Revenge,
        Replay,
        GhostModeOffline,
        GhostModeOnline,
        FakeOnlineAttack,
        FakeOnlineRevenge
    }
}

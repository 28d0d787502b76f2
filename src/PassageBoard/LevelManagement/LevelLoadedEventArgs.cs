/*
 * Builds the data passed when a level finishes loading. Each From overload stores one kind of
 * level info, and the online and fake online overloads also attach a RivalInfo with the opponent's
 * player data. The other overloads leave Rival null. The overload is chosen by the argument's
 * compile-time type.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
    public class LevelLoadedEventArgs : EventArgs
    {
        public BaseLevelInfo BaseLevelInfo { get; set; }
        /// <summary>
        /// Read through BaseLevelInfo on each access, so BaseLevelInfo must be set first.
        /// </summary>
        public LevelComplexInfo LevelComplexInfo { get { return BaseLevelInfo.LevelComplex; } }
        public RivalInfo Rival { get; set; }

        public static LevelLoadedEventArgs From(OfflineLevelInfo offlineLevelInfo)
        {
            return new LevelLoadedEventArgs {
                BaseLevelInfo = offlineLevelInfo
            };
        }

        public static LevelLoadedEventArgs From(ReplayLevelInfo replayLevelInfo)
        {
            return new LevelLoadedEventArgs {
                BaseLevelInfo = replayLevelInfo
            };
        }

        public static LevelLoadedEventArgs From(GhostOfflineLevelInfo ghostOfflineLevelInfo)
        {
            return new LevelLoadedEventArgs
            {
                BaseLevelInfo = ghostOfflineLevelInfo
            };
        }

        public static LevelLoadedEventArgs From(OnlineLevelInfo onlineLevelInfo)
        {
            var args = new LevelLoadedEventArgs();
            args.BaseLevelInfo = onlineLevelInfo;
            args.Rival = new RivalInfo();
            args.Rival.OnlinePlayer = onlineLevelInfo.Player;
            return args;
        }

        /// <summary>
        /// IsFake is set true here; the other factories leave it false.
        /// </summary>
        public static LevelLoadedEventArgs From(FakeOnlineLevelInfo fakeOnlineLevelInfo)
        {
            var args = new LevelLoadedEventArgs();
            args.BaseLevelInfo = fakeOnlineLevelInfo;
            args.Rival = new RivalInfo();
            args.Rival.OnlinePlayer = fakeOnlineLevelInfo.Player;
            args.Rival.IsFake = true;
            return args;
        }
    }

    /// <summary>
    /// Opponent attached by the online-style factories: the player data and whether the level is a
    /// fake online one.
    /// </summary>
    public class RivalInfo
    {
        public bool IsFake { get; set; }
        public OnlinePlayerData OnlinePlayer { get; set; }
    }
}

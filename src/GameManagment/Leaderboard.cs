/*
 * Holds one ranking table as the server sends it and derives two facts from its Type: whether it
 * ranks attack or defense, and how often it resets. Both are computed on every read, so they
 * always follow Type.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// One ranking table: its rows, its full size and the player's own row (null when the player
    /// has no entry).
    /// </summary>
    public class Leaderboard
    {
        public Leaderboard()
        {
            Items = new List<LeaderboardItem>();
        }

        public LeaderboardType Type { get; set; }

        public int Size { get; set; }

        public List<LeaderboardItem> Items { get; set; }

        public LeaderboardItem You { get; set; }

        public LeaderboardCategory Category
        {
            // Relies on the numeric order of LeaderboardType: DefenseDaily and every member with a
            // larger value count as Defense, and all smaller ones as Attack.
            get { return Type >= LeaderboardType.DefenseDaily ? LeaderboardCategory.Defense : LeaderboardCategory.Attack; }
        }

        public LeaderboardRotation Rotation
        {
            get
            {
                switch (Type)
                {
                    case LeaderboardType.AttackDaily:
                    case LeaderboardType.DefenseDaily:
                        return LeaderboardRotation.Daily;
                    case LeaderboardType.AttackWeekly:
                    case LeaderboardType.DefenseWeekly:
                        return LeaderboardRotation.Weekly;
                    case LeaderboardType.AttackMonthly:
                    case LeaderboardType.DefenseMonthly:
                        return LeaderboardRotation.Monthly;
                    default:
                        // Any type not listed above never rotates.
                        return LeaderboardRotation.Never;
                }
            }
        }
    }
}

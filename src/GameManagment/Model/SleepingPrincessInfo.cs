using System;

namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// A princess sleeping in a chamber. WakeUpTime is null until her wake-up is started. Two
    /// infos are equal when their Guid is, so a stored copy matches the one it was read from.
    /// </summary>
    public class SleepingPrincessInfo
    {
        public SleepingPrincessInfo()
        {
        }

        public SleepingPrincessInfo(Guid guid, int rank, int wakeUpTimeSeconds, int speedUpCost)
        {
            Guid = guid.ToString();
            Rank = rank;
            SleepTimeInSeconds = wakeUpTimeSeconds;
            SpeedUpCost = speedUpCost;
        }

        public string Guid { get; set; }

        public int Rank { get; set; }

        public int SleepTimeInSeconds { get; set; }

        public int SpeedUpCost { get; set; }

        public DateTime? WakeUpTime { get; set; }

        public override bool Equals(object obj)
        {
            var other = obj as SleepingPrincessInfo;
            return other != null && string.Equals(Guid, other.Guid);
        }

        public override int GetHashCode()
        {
            return Guid != null ? Guid.GetHashCode() : 0;
        }
    }
}

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Castle improvement upgrade level item.
    /// </summary>
    public class CastlePropertyItemUpgrade
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CastlePropertyItemUpgrade()
        {
        }

        /// <summary>
        /// Level.
        /// </summary>
        [FullSerializer.fsProperty("level")]
        public int Level { get; set; }

        /// <summary>
        /// Cost.
        /// </summary>
        [FullSerializer.fsProperty("cost")]
        public int Cost { get; set; }

        /// <summary>
        /// Waiting time.
        /// </summary>
        [FullSerializer.fsProperty("waitingTime")]
        public int WaitingTime { get; set; }

        /// <summary>
        /// Required player level.
        /// </summary>
        [FullSerializer.fsProperty("requiredPlayerLevel")]
        public int RequiredPlayerLevel { get; set; }

        /// <summary>
        /// Item value in percentage.
        /// </summary>
        [FullSerializer.fsProperty("value")]
        public int Value { get; set; }
    }
}

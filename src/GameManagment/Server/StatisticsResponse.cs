namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Statistics response.
    /// </summary>
    public class StatisticsResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public StatisticsResponse()
        {
            
        }

		/// <summary>
		/// Amount Of princess saved by gamer
		/// </summary>
		[FullSerializer.fsProperty("princess")]
		public int Princess { get; set; }

		/// <summary>
		/// Gamers castle level
		/// </summary>
		[FullSerializer.fsProperty("castleLevel")]
		public int CastleLevel { get; set; }
	}
}

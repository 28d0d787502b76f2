namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Currency response.
    /// </summary>
    public class CurrencyResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CurrencyResponse()
        {

        }

        /// <summary>
        /// Purchased.
        /// </summary>
        [FullSerializer.fsProperty("purchased")]
        public int Purchased { get; set; }

        /// <summary>
        /// Balance.
        /// </summary>
        [FullSerializer.fsProperty("balance")]
        public int Balance { get; set; }

        /// <summary>
        /// Consumed.
        /// </summary>
        [FullSerializer.fsProperty("consumed")]
        public int Consumed { get; set; }

        /// <summary>
        /// Awarded.
        /// </summary>
        [FullSerializer.fsProperty("awarded")]
        public int Awarded { get; set; }
	}
}

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Currencies response.
    /// </summary>
    public class CurrenciesResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CurrenciesResponse()
        {

        }

        /// <summary>
        /// Coins.
        /// </summary>
        [FullSerializer.fsProperty("coin")]
        public CurrencyResponse Coin { get; set; }

        /// <summary>
        /// Gems (hard coins).
        /// </summary>
        [FullSerializer.fsProperty("gem")]
        public CurrencyResponse Gem { get; set; }
    }
}

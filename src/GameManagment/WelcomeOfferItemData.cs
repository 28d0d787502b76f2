/*
 * Holds one welcome offer as read by FullSerializer: its product, its price text, and the coins,
 * gems, lives, ghosts and hours it grants. Identity and price fields have private setters, while
 * any caller can change the reward amounts.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class WelcomeOfferItemData
    {
        public WelcomeOfferItemData(string id, string productId, string name, string price, string priceSign, int coins, int gems, int lifes, int ghosts, int hours)
        {
            this.Id = id;
            this.ProductId = productId;
            this.Name = name;
            this.Price = price;
            this.PriceSign = priceSign;
            this.Gems = gems;
            this.Coins = coins;
            this.Lifes = lifes;
            this.Ghosts = ghosts;
            this.Hours = hours;
        }

        public WelcomeOfferItemData()
        {
        }

        [FullSerializer.fsProperty("id")]
        public string Id { get; private set; }

        [FullSerializer.fsProperty("productId")]
        public string ProductId { get; private set; }

        /// <summary>
        /// Capitalised JSON key, as in ShopItemData.
        /// </summary>
        [FullSerializer.fsProperty("Name")]
        public string Name { get; private set; }

        [FullSerializer.fsProperty("coins")]
        public int Coins { get; set; }

        [FullSerializer.fsProperty("gems")]
        public int Gems { get; set; }

        [FullSerializer.fsProperty("lifes")]
        public int Lifes { get; set; }

        [FullSerializer.fsProperty("ghosts")]
        public int Ghosts { get; set; }

        [FullSerializer.fsProperty("hours")]
        public int Hours { get; set; }

        [FullSerializer.fsProperty("price")]
        public string Price { get; private set; }

        [FullSerializer.fsProperty("priceSign")]
        public string PriceSign { get; private set; }

        /// <summary>
        /// Replaces the price text and stores the market's currency code in PriceSign; the reward
        /// amounts are left unchanged.
        /// </summary>
        public void UpdatePriceAndCurrencyFromMarket(string price, string currencyCode)
        {
            this.Price = price;
            this.PriceSign = currencyCode;
        }
    }
}

/*
 * Holds one shop offer as read by FullSerializer, with fsProperty mapping each property to a JSON
 * key. Values come from the full constructor, or from the serializer through the empty
 * constructor. After that, only the price and price sign can change, through
 * UpdatePriceAndCurrencyFromMarket.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class ShopItemData
    {
        public ShopItemData(string id, string productId, string currencyId, string name, int currencyAmount, string price, string priceSign, bool isBestOffer, string discount)
        {
            this.Id = id;
            this.ProductId = productId;
            this.CurrencyId = currencyId;
            this.Name = name;
            this.CurrencyAmount = currencyAmount;
            this.Price = price;
            this.PriceSign = priceSign;
            this.IsBestOffer = isBestOffer;
            this.Discount = discount;
        }

        public ShopItemData()
        {
        }

        [FullSerializer.fsProperty("id")]
        public string Id { get; private set; }

        [FullSerializer.fsProperty("productId")]
        public string ProductId { get; private set; }

        [FullSerializer.fsProperty("currencyId")]
        public string CurrencyId { get; private set; }

        /// <summary>
        /// This JSON key is capitalised, unlike the other keys here, so the data must spell it
        /// "Name".
        /// </summary>
        [FullSerializer.fsProperty("Name")]
        public string Name { get; private set; }

        [FullSerializer.fsProperty("currencyAmount")]
        public int CurrencyAmount { get; private set; }

        [FullSerializer.fsProperty("price")]
        public string Price { get; private set; }

        [FullSerializer.fsProperty("priceSign")]
        public string PriceSign { get; private set; }

        [FullSerializer.fsProperty("isBestOffer")]
        public bool IsBestOffer { get; private set; }

        [FullSerializer.fsProperty("discount")]
        public string Discount { get; private set; }

        /// <summary>
        /// Overwrites the stored price text with the market's and puts the currency code into
        /// PriceSign, so PriceSign then holds whatever the market reported as the code.
        /// </summary>
        public void UpdatePriceAndCurrencyFromMarket(string price, string currencyCode)
        {
            this.Price = price;
            this.PriceSign = currencyCode;
        }
    }
}

/*
 * Describes one store product: identifiers, type and category, display text and image link, coin
 * and gem amounts, pricing fields, a promotion flag, and life, ghost and hours values. It uses
 * fsPropertyAttribute, the full name of the same attribute that the other classes write as
 * fsProperty.
 */
namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class ProductItem
    {
        public ProductItem()
        {
        }

        [FullSerializer.fsPropertyAttribute("itemId")]
        public string ItemId { get; set; }

        [FullSerializer.fsPropertyAttribute("type")]
        public string Type { get; set; }

        [FullSerializer.fsPropertyAttribute("category")]
        public string Category { get; set; }

        [FullSerializer.fsPropertyAttribute("title")]
        public string Title { get; set; }

        [FullSerializer.fsPropertyAttribute("description")]
        public string Description { get; set; }

        [FullSerializer.fsPropertyAttribute("imageUrl")]
        public string ImageUrl { get; set; }

        [FullSerializer.fsPropertyAttribute("coin")]
        public int Coin { get; set; }

        [FullSerializer.fsPropertyAttribute("gem")]
        public int Gem { get; set; }

        /// <summary>
        /// best_offer is the only snake_case key. BestOffer, Discount, Price, Life, Ghost and Hours
        /// are strings, so the caller has to parse them for numeric use, while Coin, Gem and
        /// ReferencePrice arrive as ints.
        /// </summary>
        [FullSerializer.fsPropertyAttribute("best_offer")]
        public string BestOffer { get; set; }

        [FullSerializer.fsPropertyAttribute("discount")]
        public string Discount { get; set; }

        [FullSerializer.fsPropertyAttribute("price")]
        public string Price { get; set; }

        [FullSerializer.fsPropertyAttribute("referencePrice")]
        public int ReferencePrice { get; set; }

        [FullSerializer.fsPropertyAttribute("productId")]
        public string ProductId { get; set; }

        [FullSerializer.fsPropertyAttribute("isPromotion")]
        public bool IsPromotion { get; set; }

        [FullSerializer.fsPropertyAttribute("life")]
        public string Life { get; set; }

        [FullSerializer.fsPropertyAttribute("ghost")]
        public string Ghost { get; set; }

        [FullSerializer.fsPropertyAttribute("hours")]
        public string Hours { get; set; }
    }
}

/*
 * Holds an offer's name, its price and price sign as strings, and the items it grants; only the
 * constructor sets these properties.
 */
using System.Collections.Generic;

namespace Passage.Assets.Scripts.GameManagment
{
    public class Offer
    {
        public Offer(string name, string price, string priceSign, List<OfferItem> items)
        {
            Name = name;
            Price = price;
            PriceSign = priceSign;
            Items = items;
        }

        public string Name { get; private set; }
        public string Price { get; private set; }
        public string PriceSign { get; private set; }
        /// <summary>
        /// The list passed to the constructor is stored as given, so its contents can still change.
        /// </summary>
        public List<OfferItem> Items { get; private set; }
    }
}

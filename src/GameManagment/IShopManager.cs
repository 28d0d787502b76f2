/*
 * Product shop: Initialize receives the product items and IsProductsLoaded reports it.
 * GetShopItems lists items, GetClosestShopItem picks one by currency id and amount, and Buy
 * reports through success and failure events carrying the item.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IShopManager
    {
        event EventHandler<EventArgs<ShopItemData>> OnBoughtSuccess;
        event EventHandler<EventArgs<ShopItemData>> OnBoughtFailure;

        bool IsProductsLoaded { get; }
        void Initialize(ProductItem[] products);

        List<ShopItemData> GetShopItems();
        ShopItemData GetClosestShopItem(string currencyId, int currencyAmount);

        void Buy(ShopItemData shopItem);

    }
}

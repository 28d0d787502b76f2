/*
 * Declares in-app purchasing built on Unity's Product type. Initialize takes the product list, and
 * both setup and each purchase report success or failure through separate events.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Server;
using UnityEngine.Purchasing;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IIAPManager
    {
        bool IsProductsLoaded { get; }
        void Initialize(ProductItem[] products);
        void Purchase(string productId);
        void RestorePurchases();
        event EventHandler<EventArgs<Product[]>> OnInitializedSuccessed;
        event EventHandler<EventArgs<string>> OnInitializedFailed;
        event EventHandler<EventArgs<Product>> OnIapPurchaseSuccessed;
        event EventHandler<EventArgs<Product>> OnIapPurchaseFailed;
    }
}

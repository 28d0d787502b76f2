/*
 * Welcome offer: Initialize receives products, Get returns the offer data, and Buy takes no
 * argument, reporting through two events. CanShow and IsEnabled are separate checks,
 * GetSecondsToEnd is nullable, and SetShowed records a showing.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IWelcomeOfferManager
    {
        event EventHandler<System.EventArgs> OnBoughtSuccess;
        event EventHandler<System.EventArgs> OnBoughtFailure;

        bool IsProductsLoaded { get; }
        void Initialize(ProductItem[] products);

        WelcomeOfferItemData Get();

        void Buy();

        bool CanShow();

        bool IsEnabled();

        int? GetSecondsToEnd();

        void SetShowed();
    }
}

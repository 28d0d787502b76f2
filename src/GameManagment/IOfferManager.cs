/*
 * Offers: Initialize for setup, Get for the current Offer, and Buy taking an Offer.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IOfferManager
    {
        void Initialize();

        Offer Get();

        void Buy(Offer offer);
    }
}

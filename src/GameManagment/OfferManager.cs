/*
 * Offer manager built on the store, inventory and storage managers, which the constructor receives
 * and keeps in read-only fields for the offer lookup and purchase methods.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class OfferManager : IOfferManager
    {
        private readonly IStoreManager _storeManager;
        private readonly IInventoryManager _inventoryManager;
        private readonly IStorageManager _storageManager;

        public OfferManager(IStoreManager storeManager, IInventoryManager inventoryManager, IStorageManager storageManager)
        {
            _storeManager = storeManager;
            _inventoryManager = inventoryManager;
            _storageManager = storageManager;
        }

        public void Initialize()
        {
        }

        public Offer Get()
        {
            // Callers of Get must handle a null result, since no offer is built here.
            return null;
        }

        public void Buy(Offer offer)
        {
        }
    }
}

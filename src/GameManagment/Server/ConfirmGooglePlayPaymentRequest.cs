namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Asks the server to confirm a Google Play purchase by its transaction, product and token.
    /// </summary>
    public class ConfirmGooglePlayPaymentRequest
    {
        public ConfirmGooglePlayPaymentRequest()
        {
        }

        public ConfirmGooglePlayPaymentRequest(string transactionId, string productId, string purchaseToken)
        {
            TransactionId = transactionId;
            ProductId = productId;
            PurchaseToken = purchaseToken;
        }

        [FullSerializer.fsProperty("transactionId")]
        public string TransactionId { get; set; }

        [FullSerializer.fsProperty("productId")]
        public string ProductId { get; set; }

        [FullSerializer.fsProperty("purchaseToken")]
        public string PurchaseToken { get; set; }
    }
}

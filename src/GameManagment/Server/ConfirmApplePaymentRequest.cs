namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Asks the server to confirm an App Store purchase by its receipt data.
    /// </summary>
    public class ConfirmApplePaymentRequest
    {
        public ConfirmApplePaymentRequest()
        {
        }

        public ConfirmApplePaymentRequest(string receipt)
        {
            Receipt = receipt;
        }

        [FullSerializer.fsProperty("receipt")]
        public string Receipt { get; set; }
    }
}

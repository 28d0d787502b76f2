namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// The server's verdict: false means the purchase was not confirmed.
    /// </summary>
    public class ConfirmApplePaymentResponse
    {
        public ConfirmApplePaymentResponse()
        {
        }

        [FullSerializer.fsProperty("isSuccess")]
        public bool IsSuccess { get; set; }
    }
}

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Update player summary response; carries no data.
    /// </summary>
    public class UpdatePlayerSummaryResponse
    {
        public UpdatePlayerSummaryResponse()
        {
        }
    }
}

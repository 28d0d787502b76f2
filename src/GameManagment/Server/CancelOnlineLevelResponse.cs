namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Cancel online level response.
    /// </summary>
    public class CancelOnlineLevelResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public CancelOnlineLevelResponse()
        {
        }
    }
}

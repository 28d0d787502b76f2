namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Fail online level response.
    /// </summary>
    public class FailOnlineLevelResponse
    {
        /// <summary>
        /// Do not use this constructor.
        /// </summary>
        /// <remarks>
        /// This constructor is needed for correct deserialization.
        /// </remarks>
        public FailOnlineLevelResponse()
        {
        }
    }
}

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// Asks for the offline levels kept on the server; it has no parameters.
    /// </summary>
    public class LoadOfflineLevelRequest
    {
        public LoadOfflineLevelRequest()
        {
        }
    }
}

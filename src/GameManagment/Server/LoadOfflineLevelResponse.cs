using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    /// <summary>
    /// The offline levels kept on the server, as InitializeGameResponse.Levels gives them.
    /// </summary>
    public class LoadOfflineLevelResponse
    {
        public LoadOfflineLevelResponse()
        {
        }

        [FullSerializer.fsProperty("levels")]
        public LevelComplexInfo[] Levels { get; set; }
    }
}

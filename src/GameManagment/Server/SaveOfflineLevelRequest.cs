/*
 * Wraps one LevelComplexInfo for saving an offline level; the parameterless constructor leaves
 * Level null until it is set.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class SaveOfflineLevelRequest
    {
        public SaveOfflineLevelRequest(LevelComplexInfo level)
        {
            Level = level;
        }

        public SaveOfflineLevelRequest()
        {
        }

        [FullSerializer.fsProperty("level")]
        public LevelComplexInfo Level { get; set; }
    }
}

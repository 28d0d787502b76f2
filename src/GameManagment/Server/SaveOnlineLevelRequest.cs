/*
 * Has the same shape as SaveOfflineLevelRequest, wrapping one LevelComplexInfo for the online
 * save; the empty constructor leaves Level null.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.GameManagment.Server
{
    public class SaveOnlineLevelRequest
    {
        public SaveOnlineLevelRequest(LevelComplexInfo level)
        {
            Level = level;
        }

        public SaveOnlineLevelRequest()
        {
        }

        [FullSerializer.fsProperty("level")]
        public LevelComplexInfo Level { get; set; }
    }
}

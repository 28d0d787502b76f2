/*
 * Holds the summary of a finished level: its name, full result, pass reward, record point score
 * and, when given, its own id and the next level's id. Values are set only through the
 * constructors.
 */
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardSummary
    {
        public LevelBoardSummary(string name, LevelFullResult result, ILevelPassReward reward, int recordPointScore, string levelId, string nextLevelId)
            : this(name, result, reward, recordPointScore)
        {
            this.LevelId = levelId;
            this.NextLevelId = nextLevelId;
        }

        /// <summary>
        /// LevelId and NextLevelId stay null when only this constructor is used. The longer
        /// overload calls this one first and then sets both ids.
        /// </summary>
        public LevelBoardSummary(string name, LevelFullResult result, ILevelPassReward reward, int recordPointScore)
        {
            this.Name = name;
            this.Result = result;
            this.Reward = reward;
            this.RecordPointScore = recordPointScore;
        }

        public string Name { get; private set; }
        public LevelFullResult Result { get; private set; }
        public ILevelPassReward Reward { get; private set; }
        public int RecordPointScore { get; private set; }
        public string LevelId { get; private set; }
        public string NextLevelId { get; private set; }
    }
}

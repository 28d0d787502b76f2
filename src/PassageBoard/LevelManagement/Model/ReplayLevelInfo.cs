/*
 * Level session reported as LevelType.Replay: start and restart reassign LevelPoint from
 * LevelComplex after the base step. It calls no GameManager service, so it touches neither lives
 * nor level progress.
 */
namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    public class ReplayLevelInfo : BaseLevelInfo
    {
        #region Constructor

        public ReplayLevelInfo(LevelComplexInfo levelComplex)
            : base(levelComplex)
        {
        }

        #endregion

        #region Properties

        public override LevelType LevelType
        {
            get { return LevelType.Replay; }
        }

        #endregion

        #region Level Implementation

        public override void StartLevel()
        {
            base.StartLevel();

            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        public override void RestartLevel()
        {
            base.RestartLevel();
            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        /// <summary>
        /// Failing a replay has no effect.
        /// </summary>
        public override void FailLevel()
        {
        }

        #endregion
    }
}

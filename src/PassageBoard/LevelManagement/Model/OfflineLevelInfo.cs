/*
 * Offline level session bound to an ILevel, working through GameManager.Instance's Life and Level
 * services. Start and restart arm life removal after the game starts, then start or restart the
 * level by its Id. Failing disarms it and reports the failure. Only RestartLevel reassigns
 * LevelPoint here.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [System.Serializable]
    public class OfflineLevelInfo : BaseLevelInfo
    {
        #region Constructor & Fields

        public OfflineLevelInfo(LevelComplexInfo levelComplex, ILevel level)
            : base(levelComplex)
        {
            Level = level;
        }

        #endregion

        #region Properties

        public override LevelType LevelType
        {
            get { return LevelType.Offline; }
        }

        public ILevel Level
        {
            get;
            private set;
        }

        #endregion

        #region Level Implementation

        /// <summary>
        /// Resolves GameManager.Instance on each access rather than caching it.
        /// </summary>
        public GameManager Game
        {
            get { return GameManager.Instance; }
        }

        public override void StartLevel()
        {
            base.StartLevel();
            Game.Life.SetRemoveLifeAfterStartGame();
            Game.Level.Start(Level.Id);
        }

        public override void RestartLevel()
        {
            base.RestartLevel();
            Game.Life.SetRemoveLifeAfterStartGame();
            Game.Level.Restart(Level.Id);
            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        public override void FailLevel()
        {
            Game.Life.DisableRemoveLifeAfterStartGame();
            Game.Level.EndWithFailure(Level.Id);
        }

        /// <summary>
        /// Checking completion has a side effect: it disarms life removal before reading
        /// Level.IsCompleted.
        /// </summary>
        public bool IsCompleted()
        {
            Game.Life.DisableRemoveLifeAfterStartGame();
            return Level.IsCompleted;
        }

        #endregion
    }
}

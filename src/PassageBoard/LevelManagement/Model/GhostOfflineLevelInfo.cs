/*
 * Level-info variants for ghost mode, each exposing a PlaybackStreamItem whose Summary is the
 * level's statistics with customization stamped on afterwards. The offline variant takes that
 * customization from the local player's ghost customization settings and drives
 * GameManager.Instance.Level itself on start and restart. The online variant takes it from the
 * given player's friend data and inherits start, restart and fail behaviour from OnlineLevelInfo.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    public class GhostOfflineLevelInfo : BaseLevelInfo, IGhostLevelInfo
    {
        public GhostOfflineLevelInfo(LevelComplexInfo levelComplex)
            : base(levelComplex)
        {
            LevelId = levelComplex.LevelId;
            Stream = new GameManagment.Server.PlaybackStreamItem()
            {
                Summary = levelComplex.Statistics
            };
            // Customization is assigned after the initializer, so it replaces whatever the Summary
            // carried in that field; GameManager.Instance and its customization shop must exist
            // when this constructor runs.
            Stream.Summary.Customization = GameManager.Instance.PlayerCustomizationShop.GhostCustomizationSettings.ToArray();
        }

        public override LevelType LevelType
        {
            get { return LevelType.GhostModeOffline; }
        }

        public GameManagment.Server.PlaybackStreamItem Stream
        {
            get;
            private set;
        }

        public string LevelId { get; private set; }

        #region Level Implementation

        public override void StartLevel()
        {
            base.StartLevel();
            GameManager.Instance.Level.Start(LevelId);

            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        public override void RestartLevel()
        {
            base.RestartLevel();
            // Restart runs the same Level.Start call with the same id as StartLevel, after the
            // base restart step.
            GameManager.Instance.Level.Start(LevelId);

            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        /// <summary>
        /// No GameManager call here, so failing triggers no life handling and no failure report,
        /// unlike OfflineLevelInfo.FailLevel.
        /// </summary>
        public override void FailLevel()
        {
            // Do nothing
        }

        #endregion
    }


    /// <summary>
    /// player must be non-null, because its SummaryFriendData is read in the constructor.
    /// </summary>
    public class GhostOnlineLevelInfo : OnlineLevelInfo, IGhostLevelInfo
    {
        public GhostOnlineLevelInfo(LevelComplexInfo levelComplex, GameManagment.Server.OnlinePlayerData player, string playbackStreamId)
            : base(levelComplex, player, playbackStreamId)
        {
            Stream = new GameManagment.Server.PlaybackStreamItem()
            {
                Summary = levelComplex.Statistics
            };
            Stream.Summary.Customization = player.SummaryFriendData.Customization;
        }

        public override LevelType LevelType
        {
            get { return LevelType.GhostModeOnline; }
        }

        public GameManagment.Server.PlaybackStreamItem Stream
        {
            get;
            private set;
        }
    }
}

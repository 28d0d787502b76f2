/*
 * Level session of type Online that stores a player's data and a playback stream id without using
 * either itself. Start and restart both reassign LevelPoint from LevelComplex after the base step,
 * and failing disarms life removal.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    public class OnlineLevelInfo : BaseLevelInfo
    {
        public OnlineLevelInfo(LevelComplexInfo levelComplex, OnlinePlayerData player, string playbackStreamId)
            : base(levelComplex)
        {
            Player = player;
            PlaybackStreamId = playbackStreamId;
        }

        public override LevelType LevelType
        {
            get { return LevelType.Online; }
        }

        public OnlinePlayerData Player { get; private set; }
        public string PlaybackStreamId { get; private set; }

        public GameManager Game
        {
            get { return GameManager.Instance; }
        }

        public override void StartLevel()
        {
            base.StartLevel();

            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        public override void RestartLevel()
        {
            base.RestartLevel();
            // StartLevel makes no Life call, so life removal is armed here only when the level is
            // restarted.
            Game.Life.SetRemoveLifeAfterStartGame();

            LevelPoint = InitializeLevelPointInput(LevelComplex);
        }

        public override void FailLevel()
        {
            Game.Life.DisableRemoveLifeAfterStartGame();
        }
    }
}

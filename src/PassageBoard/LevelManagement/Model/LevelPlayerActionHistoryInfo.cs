/*
 * One recorded player action: the update tick it happened on, its type, and nullable details that
 * only Move entries (direction, option) or TurnV2 entries (direction) fill, as LevelStatisticsInfo
 * writes them.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [System.Serializable]
    public class LevelPlayerActionHistoryInfo
    {
        public LevelPlayerActionHistoryInfo() { }

        public int UpdateIndex { get; set; }

        public LevelPlayerActionType ActionType { get; set; }

        public Int32Vector2? MoveDirection { get; set; }

        public RequestedPlayerMoveOption? MoveOption { get; set; }

        public Int32Vector2? TurnDirection { get; set; }
    }
}

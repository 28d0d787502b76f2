/*
 * Board editor touch-dispatcher states: waiting, detecting, holding or moving objects or the
 * camera, drawing routes, and creating fields or walls.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    public enum EditorTouchDispatcherState
    {
        Waiting,
        Detecting,
        HoldingBoardObject,
        HoldingCamera,
        MovingBoardObject,
        JumpMovingBoardObject,
        MovingCamera,
        DrawingRoute,
        CreatingFields,
        CreatingWalls,
    }
}

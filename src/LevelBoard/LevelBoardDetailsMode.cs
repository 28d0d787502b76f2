/*
 * Which details the level board shows: the level map or a completed level.
 */
namespace Passage.Assets.Scripts.LevelBoard
{
    public enum LevelBoardDetailsMode
    {
        LevelMap,
        LevelCompleted
    }
}

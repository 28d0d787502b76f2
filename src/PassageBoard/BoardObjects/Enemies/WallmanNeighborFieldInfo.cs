/*
 * Immutable occupied flag for one neighboring board cell in a wall-following search.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public struct WallmanNeighborFieldInfo
    {
        public readonly bool IsOccupied;

        public WallmanNeighborFieldInfo(bool isOccupied) {
            IsOccupied = isOccupied;
        }
    }
}

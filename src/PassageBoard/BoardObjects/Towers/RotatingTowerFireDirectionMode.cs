/*
 * Which directions a rotating tower fires in: single, opposite or all.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public enum RotatingTowerFireDirectionMode
    {
        Single,
        Oposite,
        All
    }
}

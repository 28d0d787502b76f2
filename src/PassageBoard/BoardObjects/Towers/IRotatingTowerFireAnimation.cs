/*
 * Rotating tower fire animation: the total duration, and the frame index for a given time.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public interface IRotatingTowerFireAnimation
    {
        float WholeAnimationTime { get; }

        int GetFrameIndex(float currentAnimationTime);
    }
}

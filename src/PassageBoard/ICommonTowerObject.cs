/*
 * Shared tower settings: shooting inactivity time, first-shot delay, rotation direction, and which
 * directions it fires in.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers;

namespace Passage.Assets.Scripts.PassageBoard
{
    public interface ICommonTowerObject
    {
        float ShootInactivityTime { get; set; }

        float FirstShootDelay { get; set; }

        int RotationDirection { get; set; }

        RotatingTowerFireDirectionMode FireDirectionMode { get; set; }
    }
}

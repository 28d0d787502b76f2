/*
 * Maps elapsed time to a frame index for the laser tower's fire animation. The animation is a
 * warm-up, the 1 s beam, then a cool-down, and each end phase has four frames at 15 fps.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
    public class LaserTowerFireAnimation : IRotatingTowerFireAnimation
    {
        private const int TargetFps = 15;

        private const int WarmingUpFrameCount = 4;
        private const int CoolingDownFrameCount = 4;

        public const float WarmingUpTime = WarmingUpFrameCount * (1f / TargetFps);
        public const float CoolingDownTime = CoolingDownFrameCount * (1f / TargetFps);
        public const float FireTime = LaserTowerBoardObjectBehavior.ShootActivityTime;
        public const float AllSubanimationTimes = WarmingUpTime + FireTime + CoolingDownTime;


        public float WholeAnimationTime
        {
            get { return AllSubanimationTimes; }
        }

        public int GetFrameIndex(float currentAnimationTime)
        {
            // Frames rise 0 to 3 during warm-up (t 0.1 gives floor(1.5) = 1) and hold at 3 while
            // firing. In cool-down, 0.1 s in gives 4 - ceil(1.5) = 2, and later times are clamped
            // so the index settles at 0.
            if (currentAnimationTime < WarmingUpTime)
                return Mathf.FloorToInt(WarmingUpFrameCount * currentAnimationTime / WarmingUpTime);

            var coolingDownTime = currentAnimationTime - WarmingUpTime - FireTime;
            if (coolingDownTime > CoolingDownTime)
                coolingDownTime = CoolingDownTime - Mathf.Epsilon;
            if (coolingDownTime >= 0)
                return WarmingUpFrameCount - Mathf.CeilToInt(CoolingDownFrameCount * coolingDownTime / CoolingDownTime);

            return WarmingUpFrameCount - 1;
        }
    }
}

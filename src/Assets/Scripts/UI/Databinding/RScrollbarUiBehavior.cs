using Assets.Scripts.UI;

namespace Assets.Scripts.Databinding
{
    /// <summary>
    /// Slider for a rotation direction: by default its three steps give -1 (counter-clockwise),
    /// 0 (none) and 1 (clockwise).
    /// </summary>
    public class RScrollbarUiBehavior : ScrollbarUiBehavior
    {
        public RScrollbarUiBehavior()
        {
            StepStartingValue = -1;
            StepCount = 3;
            ValueMultiplier = 1;
        }
    }
}

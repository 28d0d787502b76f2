namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
    /// <summary>
    /// Counts calls to Check and answers true once every period calls.
    /// </summary>
    public class PeriodicSignal
    {
        private readonly int _period;
        private int _remaining;

        public PeriodicSignal(int period)
        {
            _period = period;
            _remaining = period;
        }

        /// <summary>
        /// With waitFullPeriod the next signal comes after a whole period of checks; without it the
        /// next Check signals at once.
        /// </summary>
        public void Reset(bool waitFullPeriod)
        {
            _remaining = waitFullPeriod ? _period : 0;
        }

        public bool Check()
        {
            if (_remaining > 0)
            {
                _remaining--;
            }

            if (_remaining > 0)
            {
                return false;
            }

            _remaining = _period;
            return true;
        }
    }
}

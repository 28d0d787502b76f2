using System;

namespace Passage.Assets.Scripts.PassageBoard.SyncUpdating
{
    /// <summary>
    /// Calls the action on the call with index delay (counting from 0) and then on every period-th
    /// call after it. A period below 1 calls it only once.
    /// </summary>
    public class PeriodicCaller
    {
        private readonly Action _action;
        private readonly int _period;
        private readonly int _delay;
        private int _tick;

        public PeriodicCaller(Action action, int period, int delay)
        {
            _action = action;
            _period = period;
            _delay = delay;
            _tick = 0;
        }

        public void Call()
        {
            int tick = _tick++;

            if (tick < _delay)
            {
                return;
            }

            int sinceDelay = tick - _delay;
            if (sinceDelay == 0 || (_period > 0 && sinceDelay % _period == 0))
            {
                _action();
            }
        }
    }
}

/*
 * Counts how many of a fixed set of boolean pins are true, and calls the supplied action each time
 * a change makes all of them true.
 */
using System;

namespace Passage.Assets.Scripts
{
	public class BooleanLock
	{
		private bool[] _pins;
		private Action _unlockAction;
		private int _validPinCount;


		public BooleanLock(Action unlockAction, int pinCount)
		{
			_unlockAction = unlockAction;
			_pins = new bool[pinCount];
			_validPinCount = 0;
		}

		public void Set(int pinIndex)
		{
			Set(pinIndex, true);
		}

		public void Set(int pinIndex, bool value)
		{
			// Unchanged values are skipped, so the count stays accurate.
			if (_pins[pinIndex] != value)
			{
				_pins[pinIndex] = value;
				if (value)
				{
					_validPinCount++;
				}
				else
				{
					_validPinCount--;
				}

				if (_validPinCount == _pins.Length)
				{
					_unlockAction();
				}
			}
		}
	}
}

/*
 * Gives server time and local time as separate DateTime readings.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ITimeManager
    {
        DateTime GetServerTime();
        DateTime GetLocalTime();
    }
}

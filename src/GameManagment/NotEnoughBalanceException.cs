using System;

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// A take larger than the balance; Shortfall is what is missing.
    /// </summary>
    public class NotEnoughBalanceException : Exception
    {
        public NotEnoughBalanceException(int shortfall)
            : base(string.Format("Not enough balance, {0} missing.", shortfall))
        {
            Shortfall = shortfall;
        }

        public int Shortfall { get; private set; }
    }
}

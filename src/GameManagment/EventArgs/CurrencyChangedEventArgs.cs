/*
 * Event data that pairs a balance of any type T with the integer amount added in the change.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Model;
namespace Passage.Assets.Scripts.GameManagment
{
    public class CurrencyChangedEventArgs<T> : System.EventArgs
    {
        public CurrencyChangedEventArgs(T balance, int amountAdded)
        {
            Balance = balance;
            AmountAdded = amountAdded;
        }

        public T Balance { get; private set; }
        public int AmountAdded { get; private set; }
    }
}

namespace Passage.Assets.Scripts.GameManagment.Model
{
    /// <summary>
    /// A price and the currency it is paid in.
    /// </summary>
    public class CostByCurrency
    {
        public enum CostCurrency
        {
            Coins,
            Gems
        }

        public CostByCurrency(int value, CostCurrency currency)
        {
            Value = value;
            Currency = currency;
        }

        public int Value { get; private set; }
        public CostCurrency Currency { get; private set; }
    }
}

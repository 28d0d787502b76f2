/*
 * Immutable result of VaultManager.GetVault: whole coins available and the fill rate, capped at 1.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class VaultResult
    {
        public VaultResult(int value, float rate)
        {
            Value = value;
            Rate = rate;
        }
        public int Value { get; private set; }
        public float Rate { get; private set; }        
    }
}

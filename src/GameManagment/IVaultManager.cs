/*
 * Vault: setup, current state, capacity, collecting, and stealing a coin amount.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IVaultManager
    {
        void Initialize();
        VaultResult GetVault();
        int GetVaultCapacity();
        void Collect();
        void Steal(int coins);
    }
}

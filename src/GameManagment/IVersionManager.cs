/*
 * Read-only build flags for dev, premium, mobile, controller and timed object upgrades, plus a
 * version string.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IVersionManager
    {
        bool DevVersion { get; }
        bool PremiumMode { get; }
        bool MobileVersion { get; }

        bool ControllerEnabled { get; }

        bool ObjectUpgradeHasTime { get; }

        string Version { get; }
    }
}

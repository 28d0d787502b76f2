/*
 * Holds build flags fixed in the constructor: not a dev build, not premium, mobile, no controller.
 * Version is read from Unity's Application.version.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class VersionManager : IVersionManager
    {
        private bool _objectUpgradeInPremiumHasTime;
        
        public VersionManager()
        {
            _objectUpgradeInPremiumHasTime = true;

            this.DevVersion = false;
            this.PremiumMode = false;
            this.ControllerEnabled = false;
            this.MobileVersion = true;
        }

        public bool DevVersion { get; private set; }
        public bool PremiumMode { get; private set; }
        public bool MobileVersion { get; private set; }
        public bool ControllerEnabled { get; private set; }
        /// <summary>
        /// False only when premium mode is on and the private flag is off. The constructor sets
        /// both, so it is true here.
        /// </summary>
        public bool ObjectUpgradeHasTime { get { return !PremiumMode || _objectUpgradeInPremiumHasTime; } }
        public string Version { get { return Application.version; } }
    }
}

/*
 * Carries the URL string passed along when the running game version is reported as obsolete.
 */
using System;

namespace Passage.Assets.Scripts.GameManagment
{
    public class ObsoleteGameVersionEventArgs : EventArgs
    {
        public ObsoleteGameVersionEventArgs(string upgradeAppUrl)
        {
            UpgradeAppUrl = upgradeAppUrl;
        }

        public string UpgradeAppUrl { get; private set; }
    }
}

/*
 * Returns localized text by delegating each key lookup to the shared LocalizationService
 * singleton.
 */
using Foundation;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LocalizationManager : ILocalizationManager
    {
        public LocalizationManager() { }

        public string Get(string key)
        {
            return LocalizationService.Instance.Get(key);
        }

    }
}

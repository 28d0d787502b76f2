/*
 * Looks up a localized string by key through one method.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface ILocalizationManager {
        string Get(string key);
    }
}

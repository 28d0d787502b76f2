/*
 * Declares one call for reporting an error message string.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IErrorAnalyticsManager
    {
        void Error(string message);
    }
}

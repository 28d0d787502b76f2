/*
 * Reports level progress to analytics for an ILevel: start, completion with a score, and failure.
 */
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IProgressionAnalyticsManager
    {
        void StartLevel(ILevel level);
        void CompleteLevel(ILevel level, int score);
        void FailLevel(ILevel level);
    }
}

/*
 * App rating prompt: checks by level number whether it may show, then records it as done or
 * disabled; also returns the rating URL.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IRatingAppManager
    {
        void CheckAndSetIsAppRatingCanShow(int levelNumber);
        bool CanShowAppRatingQuestion();
        void SetAppRatingDone();
        void DisableAppRatingCanShow();
        string GetRatingAppUrl();
    }
}

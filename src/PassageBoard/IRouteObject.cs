using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// RouteVector holds the route points in the order they are walked.
    /// </summary>
    public interface IRouteObject
    {
        Vector2[] RouteVector { get; }

        /// <summary>
        /// Sets a new route based on an array of points (as <see cref="Vector2"/>).
        /// Note! It doesn't change the route already being walked by crates.
        /// It only sets new routes for those modules that haven't walked their routes 
        /// yet at this time.
        /// </summary>
        void SetRoute(Vector2[] route);
    }
}

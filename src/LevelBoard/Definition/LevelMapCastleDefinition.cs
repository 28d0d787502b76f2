using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard.Definition
{
    /// <summary>
    /// A castle's position on the map and the path to it: points of a smooth curve from the
    /// previous castle (point 0) to this one (the last point). The first castle's curve is its
    /// own position only.
    /// </summary>
    public class LevelMapCastleDefinition
    {
        public Vector3 Position { get; set; }

        public Vector3[] SmoothCurveFromPreviousCastle { get; set; }
    }
}

using Passage.Assets.Scripts.GameManagment;
using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard.Definition
{
    /// <summary>
    /// Lays out the castles of all levels from left to right on a wave above the origin, with a
    /// Catmull-Rom curve between each castle and the one before. The layout is in pixels (origin
    /// included) and is turned into world units with pixelsPerUnit.
    /// </summary>
    public static class LevelMapDefinitionProvider
    {
        /// <summary>
        /// Pixels between two castles along x.
        /// </summary>
        public const float CastleSpacing = 260f;

        /// <summary>
        /// Half the height of the wave in pixels, and the wave's step per castle in radians.
        /// </summary>
        public const float WaveHeight = 220f;
        public const float WaveStep = 1.1f;

        /// <summary>
        /// Points on each path, both castles included, so 4 markers are drawn between two castles.
        /// </summary>
        public const int CurvePointCount = 6;

        public static LevelMapDefinition GetDefinition(Vector2 origin, float pixelsPerUnit)
        {
            var count = LevelManager.NumberOfLevels;
            var positions = new Vector3[count];
            for (var i = 0; i < count; i++)
            {
                positions[i] = new Vector3(
                    (origin.x + i * CastleSpacing) / pixelsPerUnit,
                    (origin.y + WaveHeight * (1f + Mathf.Sin(i * WaveStep))) / pixelsPerUnit,
                    0f);
            }

            var castles = new LevelMapCastleDefinition[count];
            for (var i = 0; i < count; i++)
            {
                castles[i] = new LevelMapCastleDefinition
                {
                    Position = positions[i],
                    SmoothCurveFromPreviousCastle = i == 0 ? new[] { positions[0] } : GetCurve(positions, i)
                };
            }

            return new LevelMapDefinition { Castles = castles };
        }

        /// <summary>
        /// The segment from castle index - 1 to castle index; the end castles stand in for the
        /// missing neighbours.
        /// </summary>
        private static Vector3[] GetCurve(Vector3[] positions, int index)
        {
            var p0 = positions[Mathf.Max(index - 2, 0)];
            var p1 = positions[index - 1];
            var p2 = positions[index];
            var p3 = positions[Mathf.Min(index + 1, positions.Length - 1)];

            var curve = new Vector3[CurvePointCount];
            for (var k = 0; k < CurvePointCount; k++)
            {
                var t = (float)k / (CurvePointCount - 1);
                var t2 = t * t;
                var t3 = t2 * t;
                curve[k] = 0.5f * ((2f * p1) +
                                   (-p0 + p2) * t +
                                   (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 +
                                   (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
            }
            return curve;
        }
    }
}

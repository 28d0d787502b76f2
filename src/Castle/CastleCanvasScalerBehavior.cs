/*
 * Moves the top and bottom panels further apart on wider screens. Their vertical anchored offsets
 * are scaled by where the width-to-height ratio falls between 1.33 and 1.77. This runs once at
 * start and, in dev versions, every frame.
 */
using Passage.Assets.Scripts.GameManagment;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.Castle
{
    public class CastleCanvasScalerBehavior : MonoBehaviour
    {
        public RectTransform Top;
        public RectTransform Bottom;

        private const float TopMaxOffset = 80;
        private const float BottomMaxOffset = -300;
        private const float MaxResolutionRatio = 1.77f;
        private const float MinResolutionRatio = 1.33f;

        // Use this for initialization
        void Start()
        {
            RecalculatePositions();
        }

        private void RecalculatePositions()
        {
            var resolutionRatio = (float)Screen.width / (float)Screen.height;

            var offsetRatio = resolutionRatio - MinResolutionRatio;
            // The value is clamped to 0..1. A ratio of 1.55 gives 0.22 / 0.44 = 0.5, so Top moves
            // to 40 and Bottom to -150. Ratios outside the range stick to the ends.
            var normalizedRatio = Mathf.Min(Mathf.Max((offsetRatio / (MaxResolutionRatio - MinResolutionRatio)), 0), 1);

            Top.anchoredPosition = new Vector3(0, normalizedRatio * TopMaxOffset, 0);
            Bottom.anchoredPosition = new Vector3(0, normalizedRatio * BottomMaxOffset, 0);
        }

        void Update()
        {
            if (!GameManager.Instance.Version.DevVersion)
            {
                return;
            }

            RecalculatePositions();
        }
    }
}

/*
 * Display helper for a wallman: mirrors the eyes to match facing and passes turn-direction changes
 * to the trail effect once a trail exists.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies;

using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Enemies
{
    public class WallmanBoardObjectDisplayBehavior : MonoBehaviour
    {
        public Transform EyesRendererTransform;

        public ParticleTrailHandleBehavior TrailHandle;
        private WallmanTrailFxBehavior _trailFx;

        private int? _refreshTurnDirection;

        /// <summary>
        /// A pending turn direction waits until a trail instance exists, then is applied once and
        /// cleared; the effect component is cached the first time it is found.
        /// </summary>
        private void Update() {
            if(TrailHandle == null ||
                TrailHandle.TrailInstance == null) {
                return;
            }

            if(_trailFx == null) {
                _trailFx = TrailHandle.TrailInstance.GetComponent<WallmanTrailFxBehavior>();
            }
            if(_refreshTurnDirection != null) {
                _trailFx.SetTurnDirection(_refreshTurnDirection.Value);
                _refreshTurnDirection = null;
            }
        }

        public void SetFacingDirection(IFacingDirection facingDirection) {
            if(!facingDirection.IsDefined) {
                return;
            }

            // Eyes flip on X when facing right and on Y when facing up; other facings use scale 1,
            // keeping z.
            float eyesScaleX = facingDirection.Value == Vector2.right ? -1 : 1;
            float eyesScaleY = facingDirection.Value == Vector2.up ? -1 : 1;

            Vector3 eyesScale = EyesRendererTransform.localScale;
            EyesRendererTransform.localScale
                = new Vector3(eyesScaleX, eyesScaleY, eyesScale.z);
        }

        public void SetTurnDirection(int turnDirection) {
            _refreshTurnDirection = turnDirection;
        }
    }
}

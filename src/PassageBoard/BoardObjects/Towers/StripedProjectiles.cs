/*
 * Owns four projectile components of one type, one per base direction, each on its own new
 * GameObject created in the constructor. InitializeProjectiles must be called next: it stores the
 * naming data and the setup callback, names each projectile, runs the callback with the parent
 * position and a facing direction, and registers the projectile with the SyncUpdater.
 * DestroyProjectiles reverses this by unregistering and destroying each GameObject, and it relies
 * on the SyncUpdater stored during initialization.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.SyncUpdating;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers {
    public class StripedProjectiles<TProjectile> where TProjectile : MonoBehaviour, ISyncUpdatable {
        /// <summary>
        /// Array slot i always belongs to FacingDirection.BaseDirections[i].
        /// </summary>
        private const int BaseDirectionsCount = 4;

        #region Constructor

        public StripedProjectiles() {
            CreateProjectiles();
        }

        #endregion

        #region Private Accessors

        private string _namePrefix;
        private Vector2 _parentPosition;
        private SyncUpdater _syncUpdater;
        private Action<TProjectile, Vector2, IFacingDirection> _newProjectileSetup;

        #endregion

        #region Properties

        /// <summary>
        /// Indexes straight into the array, so valid indices are 0 to 3.
        /// </summary>
        public TProjectile this[int index] {
            get { return Projectiles[index]; }
        }

        public TProjectile[] Projectiles { get; private set; }

        #endregion

        #region Main Methods

        private void CreateProjectiles() {
            Projectiles = new TProjectile[BaseDirectionsCount];

            for (var i = 0; i < BaseDirectionsCount; i++) {
                var newProjectile = CreateProjectile();

                Projectiles[i] = newProjectile;
            }
        }

        /// <summary>
        /// Each projectile gets a fresh, unparented GameObject that holds only the added component
        /// at this point.
        /// </summary>
        private TProjectile CreateProjectile() {
            var entireNewGameObject = new GameObject();
            return entireNewGameObject.AddComponent<TProjectile>();
        }

        public void InitializeProjectiles(string namePrefix, Vector2 parentPosition, 
                                          SyncUpdater syncUpdater, Action<TProjectile, Vector2, IFacingDirection> newProjectileSetup,
                                          ref float internalUpdateDeltaTime) {
            _namePrefix = namePrefix;
            _parentPosition = parentPosition;
            _syncUpdater = syncUpdater;
            _newProjectileSetup = newProjectileSetup;

            for (var i = 0; i < BaseDirectionsCount; i++) {
                InitializeProjectile(i);
                // Each projectile gets its own zero-valued locals for the by-ref offset and
                // step-time arguments.
                var maxVisualInternalTimeOffset = 0.0f;
                var syncStepTime = 0.0f;
                _syncUpdater.Register(Projectiles[i],
                                      ref internalUpdateDeltaTime,
                                      ref maxVisualInternalTimeOffset,
                                      ref syncStepTime);
            }
        }

        private void InitializeProjectile(int projectileIndex) {
            var baseFacingDirection = FacingDirection.BaseDirections[projectileIndex];
            // A new FacingDirection object is built from the base direction for each projectile
            // before it is passed to the setup callback.
            var projectileFacingDirection = new FacingDirection(baseFacingDirection);
            var projectile = Projectiles[projectileIndex];

            // The name is the prefix, the parent's board cell and the slot index, separated by
            // spaces.
            projectile.name = string.Format("{0} {1} {2}",
                                            _namePrefix,
                                            BW.WorldPositionToBoardPosition(_parentPosition).ToString(),
                                            projectileIndex);

            _newProjectileSetup(projectile, _parentPosition, projectileFacingDirection);
        }

        /// <summary>
        /// Null checks let this run before creation or after projectiles have already been
        /// destroyed elsewhere.
        /// </summary>
        public void DestroyProjectiles() {
            if (Projectiles != null) {
                foreach (var projectile in Projectiles) {
                    if (projectile != null) {
                        _syncUpdater.Unregister(projectile);
                        UnityEngine.Object.Destroy(projectile.gameObject);
                    }
                }
            }
        }

        #endregion
    }
}

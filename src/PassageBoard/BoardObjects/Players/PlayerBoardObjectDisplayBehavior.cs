/*
 * Drives everything the player looks like on the board. Four direction slots map onto three model
 * objects, and only the one for the current base direction is active. Animator parameters and
 * triggers are set for moving, stopping, pushing and teleporting. Death and success effects are
 * spawned as children, and a pooled particle aura is used for shooting. Awake must have built
 * _models before SetFacingDirection or LateUpdate use them.
 */
using System.Collections;
using Passage.Assets.Scripts.ObjectPooling;
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public class PlayerBoardObjectDisplayBehavior : MonoBehaviour
    {
        public GameObject ModelForUp;
        public GameObject ModelForLeft;
        public GameObject ModelForDown;
        public GameObject DeathFxPrefab;
        public GameObject DeathByClashWithCreatureFxPrefab;
        public GameObject EnterExitFxPrefab;
        public GameObject EnterExitAuraFxPrefab;
        public ObjectSoarValueBehavior LostEnergyPrefab;
        public float ActiveModelAlpha;

        public Animator Animator;

        /// <summary>
        /// Indexed by base direction 0–3. Slots 0 and 2 both wrap ModelForLeft, so two
        /// CreatureModel instances control the same GameObject.
        /// </summary>
        CreatureModel[] _models;

        /// <summary>
        /// Starts at 0 until SetFacingDirection is called.
        /// </summary>
        int _currentBaseDirectionIndex;

        Transform _transform;
        ParticleSystem _loadingShurikenFxPs;

        public int CurrentBaseDirectionIndex
        {
            get { return _currentBaseDirectionIndex; }
        }

        #region MonoBehaviour methods

        private void Awake()
        {
            _transform = transform;

            InitializeModels();
        }

        /// <summary>
        /// Slot 0 gets a negative x scale and all other slots a positive one. Because slots 0 and 2
        /// share ModelForLeft, one object serves both sides: it is mirrored for 0 and unmirrored
        /// for 2. This runs after the Animator is evaluated each frame, so the sign set here wins
        /// over any scale an animation writes.
        /// </summary>
        void LateUpdate()
        {
            if (_currentBaseDirectionIndex == 0) {
                _models[_currentBaseDirectionIndex].SetScaleXSign(-1f);
            } else {
                _models[_currentBaseDirectionIndex].SetScaleXSign(+1f);
            }
        }

        #endregion


        #region Initialization methods

        /// <summary>
        /// Every slot is initialized, including both wrappers around ModelForLeft.
        /// </summary>
        void InitializeModels()
        {
            _models = new CreatureModel[4];
            _models[0] = new CreatureModel(ModelForLeft);
            _models[1] = new CreatureModel(ModelForUp);
            _models[2] = new CreatureModel(ModelForLeft);
            _models[3] = new CreatureModel(ModelForDown);

            foreach (CreatureModel model in _models) {
                model.Initialize();
            }
        }

        #endregion


        #region FX methods

        /// <summary>
        /// The player is turned to face down before any death animation plays. None and Default
        /// share one path. A drop into a hole leaves no debris. A clash with a creature shows its
        /// own effect first and the common death effect half a second later.
        /// </summary>
        public void ShowDeath(DeathType deathType, int lostEnergy)
        {
            SetFacingDirection(new FacingDirection(Vector2.down));

            switch (deathType) {
                case DeathType.None:
                case DeathType.Default:
                {
                    Animator.SetTrigger("DieByDefault");
                    ShowUniversalDeath(lostEnergy);
                    DebrisBehavior.Put(
                        PoolFeedBehavior.Current.DebrisPrefab, _transform, BoardObjectTypeId.Player);
                    break;
                }
                case DeathType.DropIntoHole:
                {
                    Animator.SetTrigger("DieByDropIntoHole");
                    ShowUniversalDeath(lostEnergy);
                    break;
                }
                case DeathType.ClashWithCreature:
                {
                    Animator.SetTrigger("DieByDefault");
                    InstantiateFxPrefab(DeathByClashWithCreatureFxPrefab, Vector3.zero);
                    StartCoroutine(ShowUniversalDeathWithDelayCoroutine(0.5f, lostEnergy));
                    DebrisBehavior.Put(
                        PoolFeedBehavior.Current.DebrisPrefab, _transform, BoardObjectTypeId.Player);
                    break;
                }
            }
        }

        /// <summary>
        /// Runs as a coroutine on this behaviour, so Unity stops it, and the delayed effect never
        /// appears, if the object is deactivated or destroyed before the delay ends.
        /// </summary>
        IEnumerator ShowUniversalDeathWithDelayCoroutine(float delay, int lostEnergy)
        {
            yield return new WaitForSeconds(delay);
            ShowUniversalDeath(lostEnergy);
        }

        private void ShowUniversalDeath(int lostEnergy)
        {
            InstantiateFxPrefab(DeathFxPrefab, new Vector3(0f, 0.8192f, -3f));
        }

        public void ShowSuccess()
        {
            InstantiateFxPrefab(EnterExitFxPrefab, new Vector3(0f, 0.2816f, -3f));
            InstantiateFxPrefab(EnterExitAuraFxPrefab, new Vector3(0f, 0.2816f, -3f));
        }

        /// <summary>
        /// A null prefab is skipped. The instance is parented to the player so it follows it.
        /// Setting localPosition after SetParent places it at the given offset relative to the
        /// player, wherever it was spawned.
        /// </summary>
        void InstantiateFxPrefab(GameObject fxPrefab, Vector3 offset)
        {
            if (fxPrefab != null) {
                GameObject fx = Instantiate(fxPrefab);
                fx.transform.SetParent(transform);
                fx.transform.localPosition = offset;
            }
        }

        #endregion


        #region Animation parameters control methods

        public void SetFacingDirectionWithForcedStop(IFacingDirection facingDirection)
        {
            SetFacingDirection(facingDirection);
            SetForcedStop();
        }

        public void SetFacingDirection(IFacingDirection facingDirection)
        {
            // Integer division folds direction indices in pairs: 4 and 5 both give 2. Since
            // _models has four slots, only results 0–3 can be used.
            _currentBaseDirectionIndex = facingDirection.GetValueAsDirectionIndex() / 2;
            Animator.SetInteger("BaseDirectionIndex", _currentBaseDirectionIndex);

            // All models are hidden first and the chosen one shown last. This matters because
            // slots 0 and 2 share ModelForLeft: showing first and hiding afterwards would hide it
            // again.
            for (int i = 0; i < _models.Length; i++) {
                _models[i].SetActive(false);
            }

            _models[_currentBaseDirectionIndex].SetActive(true);
        }

        public void SetIdleSpeedLevel()
        {
            SetSpeedLevel(0);
        }

        /// <summary>
        /// Stop and ForcedStop both drop SpeedLevel to 0 but fire different triggers, so the
        /// Animator can tell a normal stop from a forced one.
        /// </summary>
        public void SetStop()
        {
            SetIdleSpeedLevel();
            Animator.SetTrigger("Stop");
        }

        public void SetForcedStop()
        {
            SetIdleSpeedLevel();
            Animator.SetTrigger("ForcedStop");
        }

        /// <summary>
        /// Stop triggers are cleared so that a stop requested earlier but not yet consumed by the
        /// Animator cannot cut the new walk short.
        /// </summary>
        public void SetWalk()
        {
            Animator.SetTrigger("Walk");
            ResetStopTriggers();
            SetSpeedLevel(1);
        }

        public void SetPush(int speedLevel)
        {
            Animator.SetTrigger("Push");
            ResetStopTriggers();
            SetSpeedLevel(speedLevel);
        }

        public void SetEnterOrExitTeleportation(TeleportationMode teleportationMode)
        {
            Animator.SetInteger("TeleportationMode", (int)teleportationMode);
            Animator.SetTrigger("EnterOrExitPortal");
            ResetStopTriggers();
            SetSpeedLevel(1);
        }

        /// <summary>
        /// Same steps as SetEnterOrExitTeleportation with the mode fixed to Enter.
        /// </summary>
        public void SetEnteringExit()
        {
            Animator.SetInteger("TeleportationMode", (int)TeleportationMode.Enter);
            Animator.SetTrigger("EnterOrExitPortal");
            ResetStopTriggers();
            SetSpeedLevel(1);
        }

        void SetSpeedLevel(int speedLevel)
        {
            Animator.SetInteger("SpeedLevel", speedLevel);
        }

        void ResetStopTriggers()
        {
            Animator.ResetTrigger("Stop");
            Animator.ResetTrigger("ForcedStop");
        }

        #endregion


        #region Shooting related methods

        public void Shoot()
        {
            Animator.SetTrigger("Fire");
        }

        /// <summary>
        /// The particle object is taken from the pool on the first call and reused afterwards. It
        /// is not parented to the player, so it is moved to the player's position on every call.
        /// Stop followed by Play restarts the effect from the beginning.
        /// </summary>
        public void StartShootingAura()
        {
            if (_loadingShurikenFxPs == null) {
                GameObject loadingShurikenFx =
                    Pools.Instance.Get(PoolFeedBehavior.Current.ShurikenLoadingPrefab).
                    Retrieve(_transform.position);
                _loadingShurikenFxPs = loadingShurikenFx.GetComponent<ParticleSystem>();
            }
            _loadingShurikenFxPs.gameObject.transform.position = _transform.position;
            _loadingShurikenFxPs.Stop();
            _loadingShurikenFxPs.Play();
        }

        public void BreakShootingAura()
        {
            if (_loadingShurikenFxPs != null) {
                _loadingShurikenFxPs.Stop();
            }
        }

        #endregion
    }
}

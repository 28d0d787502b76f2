/*
 * Plays the feedback after a level on the map is completed. Show starts two independent things.
 * The first is a coroutine that animates the completed item's stars and then calls the caller's
 * callback. The second is a timed effect sequence driven from Update: a completion burst at the
 * completed item, a trail that travels to the next item over 0.6 s, and an unlock effect there
 * once that time has passed. All effects stop after 5 s, and Show reads only the two item
 * properties of the request.
 */
using System;
using System.Collections;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelMapCompleteLevelDisplayRequest
    {
        public LevelBoardItemBehaviour CompletedLevelItem { get; set; }
        public LevelBoardItemBehaviour NextLevelItem { get; set; }

        public ParticleSystem SelectemItemFxParticleSystem { get; set; }
        public Transform SelectemItemFxTransform { get; set; }

        public Transform PlayerTransform { get; set; }
    }

    public class LevelMapCompleteLevelDisplayBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Seconds after Show before the sequence ends and its effects stop.
        /// </summary>
        private const float SwitchToNextLevelFxLifeTime = 5f;
        /// <summary>
        /// Seconds the trail takes to travel. It is also the delay before the unlock effect starts.
        /// </summary>
        private const float SwitchToNextLevelFxMoveTime = 0.6f;

        public GameObject StandardCompletedFxPrefab;
        public GameObject BossCompletedFxPrefab;
        public GameObject TrailFxPrefab;
        public GameObject UnlockedFxPrefab;

        private ParticleSystem _standardCompletedFxPs;
        private ParticleSystem _bossCompletedFxPs;
        /// <summary>
        /// Points at either the boss effect or the standard completion effect, chosen in ShowFx.
        /// </summary>
        private ParticleSystem _completedFxPs;
        private ParticleSystem _trailFxPs;
        private ParticleSystem _unlockedFxPs;
        private Transform _standardCompletedFxTr;
        private Transform _bossCompletedFxTr;
        private Transform _completedFxTr;
        private Transform _trailFxTr;
        private Transform _unlockedFxTr;

        private Transform _transform;
        /// <summary>
        /// Set by ShowFx. Each played flag makes PlayIfExists position and start its effect only
        /// once per sequence.
        /// </summary>
        private bool _fxsEnabled;
        private bool _completedFxPlayed;
        private bool _trailFxPlayed;
        private bool _unlockedFxPlayed;
        private float _timestamp;
        private readonly WaitForSeconds _waitFor200ms = new WaitForSeconds(0.2f);
        private Vector2 _start;
        private Vector2 _stop;

        private void Awake()
        {
            _transform = transform;
            InitializeFxs();
        }

        private void Update()
        {
            UpdateFxs();
        }

        public void Show(LevelMapCompleteLevelDisplayRequest request, Action<LevelBoardItemBehaviour, LevelBoardItemBehaviour> onShowCompleted)
        {
            ShowStarsAnimation(request.CompletedLevelItem, request.NextLevelItem, onShowCompleted);
            ShowFx(request.CompletedLevelItem, request.NextLevelItem);
        }

        private void ShowStarsAnimation(LevelBoardItemBehaviour completed, LevelBoardItemBehaviour next, Action<LevelBoardItemBehaviour, LevelBoardItemBehaviour> onShowCompleted)
        {
            StartCoroutine(AnimateCompleteLevel(completed, next, onShowCompleted));
        }

        /// <summary>
        /// The callback runs only when both items exist, and only after the completed item reports
        /// its star animation finished, checked every 0.2 s.
        /// </summary>
        private IEnumerator AnimateCompleteLevel(LevelBoardItemBehaviour completed, LevelBoardItemBehaviour next, Action<LevelBoardItemBehaviour, LevelBoardItemBehaviour> onShowCompleted)
        {
            if (completed != null)
            {
                // The star animation starts even when next is null. In that case the coroutine
                // ends without waiting.
                completed.StartAnimateStars();
                if (next != null)
                {
                    while (completed.CompleteAnimationInProgress)
                    {
                        yield return _waitFor200ms;
                    }

                    if (onShowCompleted != null)
                    {
                        onShowCompleted(completed, next);
                    }
                }
            }
        }

        private void ShowFx(LevelBoardItemBehaviour completed, LevelBoardItemBehaviour next)
        {
            if (completed == null || next == null)
            {
                return;
            }

            // Completing a level whose number is a multiple of N uses the boss effect. For
            // example, level 2N picks the boss effect and level 2N−1 the standard one.
            if (completed.Level.Number % LevelManager.NumberOfLevelsInWorld == 0)
            {
                _completedFxPs = _bossCompletedFxPs;
                _completedFxTr = _bossCompletedFxTr;
            }
            else
            {
                _completedFxPs = _standardCompletedFxPs;
                _completedFxTr = _standardCompletedFxTr;
            }

            // Resetting the flags and the timestamp restarts the sequence. A second Show while one
            // is running starts over from the new positions.
            _fxsEnabled = true;
            _completedFxPlayed = false;
            _trailFxPlayed = false;
            _unlockedFxPlayed = false;
            _timestamp = Time.time;
            _start = completed.TowerBaseTransform.position;
            _stop = next.TowerBaseTransform.position;
        }

        private void InitializeFxs()
        {
            InitializeFx(StandardCompletedFxPrefab, ref _standardCompletedFxPs, ref _standardCompletedFxTr);
            InitializeFx(BossCompletedFxPrefab, ref _bossCompletedFxPs, ref _bossCompletedFxTr);
            InitializeFx(TrailFxPrefab, ref _trailFxPs, ref _trailFxTr);
            InitializeFx(UnlockedFxPrefab, ref _unlockedFxPs, ref _unlockedFxTr);
        }

        /// <summary>
        /// A null prefab leaves both ref fields unassigned.
        /// </summary>
        private void InitializeFx(GameObject fxPrefab, ref ParticleSystem fxPs, ref Transform fxTr)
        {
            if (fxPrefab != null)
            {
                fxPs = Instantiate(fxPrefab).GetComponent<ParticleSystem>();
                // Stopped right away, so nothing plays until the sequence starts it.
                fxPs.Stop();

                var main = fxPs.main;

                fxTr = fxPs.transform;
            }
        }

        private void UpdateFxs()
        {
            if (_fxsEnabled == false)
            {
                return;
            }

            // UpdateFxLife may end the sequence, so the flag is checked again before the effects
            // are touched.
            UpdateFxLife();
            

            if (_fxsEnabled == false)
            {
                return;
            }

            UpdateCompletedFx();
            UpdateTrailFx();
            UpdateUnlockedFx();
        }

        private void UpdateFxLife()
        {
            var elapsed = Time.time - _timestamp;
            // Example: 5.5 s after Show gives 1.1, which is past 1, so the sequence ends and the
            // three effects stop.
            var normalizedTime = elapsed / SwitchToNextLevelFxLifeTime;
            if (normalizedTime > 1f)
            {
                _fxsEnabled = false;
                _completedFxPs.Stop();
                _trailFxPs.Stop();
                _unlockedFxPs.Stop();
            }
        }
        private void UpdateCompletedFx()
        {
            PlayIfExists(_completedFxPs, _completedFxTr, _start, ref _completedFxPlayed);
        }

        private void UpdateTrailFx()
        {
            PlayIfExists(_trailFxPs, _trailFxTr, _start, ref _trailFxPlayed);

            var elapsed = Time.time - _timestamp;
            // Example: 0.3 s after Show gives 0.5, which places the trail halfway between the two
            // tower bases. After 0.6 s the trail is no longer moved, and z keeps the transform's
            // own depth.
            var normalizedTime = elapsed / SwitchToNextLevelFxMoveTime;
            if (normalizedTime <= 1f)
            {
                var position = Vector2.Lerp(_start, _stop, normalizedTime);
                _trailFxTr.position = new Vector3(position.x, position.y, _trailFxTr.position.z);
            }
        }

        private void UpdateUnlockedFx()
        {
            var elapsed = Time.time - _timestamp;
            // The test is strictly greater, so the unlock effect starts on the first frame after
            // the trail's travel time.
            if (elapsed > SwitchToNextLevelFxMoveTime)
            {
                PlayIfExists(_unlockedFxPs, _unlockedFxTr, _stop, ref _unlockedFxPlayed);
            }
        }

        /// <summary>
        /// A null system is skipped and its played flag stays false. Only the first call in a
        /// sequence moves and plays the effect.
        /// </summary>
        private void PlayIfExists(ParticleSystem ps, Transform tr, Vector2 initialPosition, ref bool played)
        {
            if (ps != null)
            {
                if (!played)
                {
                    tr.position = new Vector3(initialPosition.x, initialPosition.y, tr.position.z);
                    ps.Play();
                    played = true;
                }
            }
        }
    }
}

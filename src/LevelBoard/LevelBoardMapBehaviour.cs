/*
 * Builds the level map from a layout definition and shows progress on it. It places one level item
 * per castle under that world's transform, draws path markers, places the player figure and a
 * highlight effect, and moves the map camera. Awake publishes the instance as Current and
 * subscribes to world unlocks, and Start builds everything before raising Initialized. A few
 * frames later, Update runs TryCompleteLevel once. When a level was just completed, that hands the
 * completed item and the next item to the complete-level display, which later moves the selection
 * through a callback. Selection is kept on each item's IsSelected flag.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.LevelBoard.CameraWork;
using Passage.Assets.Scripts.LevelBoard.Definition;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardMapBehaviour : MonoBehaviour
    {
        public GameObject levelItemPrefab;
        public GameObject lastLevelItemPrefab;
        public GameObject veryLastLevelItemPrefab;
        public GameObject playerPrefab;
        public GameObject pathMarkerPrefab;
        public ParticleSystem currentLevelFxPrefab;
        public Transform[] worldTransforms;

        private ParticleSystem _currentLevelFxPs;
        private Transform _currentLevelFxTr;
        private Transform _playerTr;
        private SpriteSortingModifierBehavior _playerSpriteSortingModifier;

        public LevelMapCompleteLevelDisplayBehaviour completeLevelDisplay;
        private LevelMapCompleteLevelDisplayRequest _completeLevelDisplayRequest;
        private RectTransform contentPanel;

        /// <summary>
        /// Set in Awake to the most recently awakened instance.
        /// </summary>
        public static LevelBoardMapBehaviour Current { get; private set; }

        private GameManager Game
        {
            get { return GameManager.Instance; }
        }

        /// <summary>
        /// Both collections are filled together in InitializeLevels, in castle order. The refresh
        /// code treats a list index as the level number minus one.
        /// </summary>
        public IDictionary<string, LevelBoardItemBehaviour> LevelBoardItemsDictionary { get; private set; }
        public IList<LevelBoardItemBehaviour> LevelBoardItemsList { get; private set; }

        /// <summary>
        /// Raised through EventRaiser at the end of Start, after the items, the player and the
        /// highlight effect exist.
        /// </summary>
        public event EventHandler<EventArgs> Initialized;
        private bool _tryCompleteLevelExecuted;
        private int _updateCounter;

        public void Awake()
        {
            Current = this;
            this.contentPanel = GetComponent<RectTransform>();
            // Removed again in OnDestroy, so the level manager stops calling into a destroyed
            // board.
            this.Game.Level.WorldUnlocked += this.Level_WorldUnlocked;
        }

        public void Start()
        {
            Initialize();
            EventRaiser.Instance.RaiseEvent(Initialized, EventArgs.Empty);
        }

        public void OnDestroy()
        {
            this.Game.Level.WorldUnlocked -= this.Level_WorldUnlocked;
        }

        private void Update()
        {
            // The counter goes up by one each frame while this test fails, so TryCompleteLevel
            // runs on the seventh Update: counts 0 to 5 are incremented, and 6 passes the test.
            // After that, the flag keeps it from running again.
            if(_tryCompleteLevelExecuted == false && _updateCounter > 5)
            {
                TryCompleteLevel();
                _tryCompleteLevelExecuted = true;
            }
            else
            {
                _updateCounter += 1;
            }
        }

        private void Level_WorldUnlocked(object sender, EventArgs<IWorld> e)
        {
            RefreshAfterWorldUnlock(e.Data.Number);
        }

        /// <summary>
        /// Runs when a world unlocks after the board is built. The first level of that world
        /// becomes both the player's position and the highlighted level, and the item before it
        /// loses its selection. Example, with N as NumberOfLevelsInWorld: worldNumber 2 gives level
        /// N+1, so the previous level is N, at list index N−1.
        /// </summary>
        private void RefreshAfterWorldUnlock(int worldNumber)
        {
            LevelBoardItemBehaviour selectedLevel = null;
            LevelBoardItemBehaviour currentLevel = null;
            RefreshLevelsAfterWorldUnlock(worldNumber, ref selectedLevel, ref currentLevel);

            SelectLevel(selectedLevel, false);
            MarkCurrentLevel(currentLevel);

            // The newly reachable item is re-initialized from its level model before it is marked
            // selected.
            selectedLevel.Initialize(selectedLevel.Level);
            selectedLevel.IsSelected = true;
            int currentLevelNumber = currentLevel.Level.Number;
            int previousLevelNumber = currentLevelNumber - 1;
            int indexOfPreviousLevel = previousLevelNumber - 1;
            LevelBoardItemsList[indexOfPreviousLevel].IsSelected = false;
        }

        /// <summary>
        /// Initializes this level board.
        /// </summary>
        private void Initialize()
        {
            // The highlight effect and the player are created only here. MarkCurrentLevel and
            // SelectLevel only move them.
            _currentLevelFxPs = Instantiate(currentLevelFxPrefab);
            _currentLevelFxTr = _currentLevelFxPs.transform;

            _playerTr = Instantiate(playerPrefab).transform;
            _playerTr.localScale = Vector2.one * 1.2f;
            _playerSpriteSortingModifier = _playerTr.gameObject.GetComponent<SpriteSortingModifierBehavior>();
            // Relies on _playerSpriteSortingModifier being set just above, which needs the player
            // prefab to carry SpriteSortingModifierBehavior.
            ChangePlayerSortingOrderToDefault();

            // The request holds the shared effect and the player. TryCompleteLevel fills in the
            // two level items later.
            _completeLevelDisplayRequest = new LevelMapCompleteLevelDisplayRequest();
            _completeLevelDisplayRequest.SelectemItemFxParticleSystem = _currentLevelFxPs;
            _completeLevelDisplayRequest.SelectemItemFxTransform = _currentLevelFxTr;
            _completeLevelDisplayRequest.PlayerTransform = _playerTr;

            LevelBoardItemBehaviour selectedLevel = null;
            LevelBoardItemBehaviour currentLevel = null;

            InitializeLevels(ref selectedLevel, ref currentLevel);

            // On the first build the camera moves to the player without smoothing.
            SelectLevel(selectedLevel, false);
            MarkCurrentLevel(currentLevel);
        }

        /// <summary>
        /// Rebuilds both item collections and creates one item per castle in the layout. Through
        /// the ref parameters it returns the item the player stands on (selectedLevel) and the item
        /// to highlight (currentLevel). Either one stays null if no item matches.
        /// </summary>
        void InitializeLevels(ref LevelBoardItemBehaviour selectedLevel, ref LevelBoardItemBehaviour currentLevel)
        {
            LevelBoardItemsDictionary = new Dictionary<string, LevelBoardItemBehaviour>();
            LevelBoardItemsList = new List<LevelBoardItemBehaviour>();

            string selectedLevelId;
            var currentLevelModel = Game.Level.GetCurrentLevel();
            // If the current level's world is still locked, the level before it is highlighted
            // instead.
            if (Game.Level.GetWorld(currentLevelModel.WorldNumber).IsUnlocked)
            {
                selectedLevelId = currentLevelModel.Id;
            }
            else
            {
                selectedLevelId = Game.Level.GetPrevLevel(currentLevelModel.Id).Id;
            }

            // A pending level to play only counts if its id is an offline level id. Otherwise the
            // id is cleared, and the player goes to an active item instead.
            var currentLevelToPlayId = Game.Level.GetCurrentLevelIdToPlay();
            var isOfflineLevel = Game.Level.IsOfflineLevelId(currentLevelToPlayId);
            if (!isOfflineLevel)
            {
                currentLevelToPlayId = null;
            }
            // RefreshLevelsAfterWorldUnlock requests the definition with the same arguments, so
            // castle indexes mean the same thing in both methods.
            var definition = LevelMapDefinitionProvider.GetDefinition(new Vector2(0f, -595), 100f);
            for (var i = 0; i < definition.Castles.Length; i++)
            {
                // Levels are numbered across the whole map: castle i is level i+1 in world i/N+1.
                // Example: i = N gives world index 1, so the item is level N+1, placed under
                // worldTransforms[1].
                var worldIndex = i / LevelManager.NumberOfLevelsInWorld;

                var levelId = LevelManager.GetLevelId(worldIndex + 1, i + 1);
                var castle = definition.Castles[i];

                GameObject prefab;
                // Castle index 89 gets its own prefab. Any other castle whose index modulo N is 14
                // gets the end-of-world prefab.
                if (i == 89)
                {
                    prefab = veryLastLevelItemPrefab;
                }
                else if(i%LevelManager.NumberOfLevelsInWorld == 14)
                {
                    prefab = lastLevelItemPrefab;
                }
                else
                {
                    prefab = levelItemPrefab;
                }

                var container = Instantiate(prefab);
                container.name = levelId;
                container.transform.SetParent(worldTransforms[worldIndex]);
                container.transform.position = castle.Position;
                container.transform.localScale = Vector3.one;

                var board = container.GetComponent<LevelBoardItemBehaviour>();
                var level = Game.Level.GetLevel(levelId);

                board.Initialize(level);
                container.GetComponent<Canvas>().worldCamera = Camera.main;
                // Add throws if two castles produce the same level id.
                LevelBoardItemsDictionary.Add(levelId, board);
                LevelBoardItemsList.Add(board);

                // With a pending id, only the matching item becomes selectedLevel. Without one,
                // each active item overwrites it in turn, so the last active item in castle order
                // wins.
                if (levelId == currentLevelToPlayId)
                {
                    selectedLevel = board;
                }
                else if (board.IsActive && string.IsNullOrEmpty(currentLevelToPlayId))
                {
                    selectedLevel = board;
                }

                if (levelId == selectedLevelId)
                {
                    currentLevel = board;
                }

                // Markers are drawn for completed levels and for the highlighted one, along the
                // curve from the previous castle, starting at the curve's second point. The
                // markers are not parented to a world transform.
                if (level.IsCompleted || (levelId == selectedLevelId))
                {
                    for (var j = 1; j < castle.SmoothCurveFromPreviousCastle.Length; j++)
                    {
                        var curvePoint = castle.SmoothCurveFromPreviousCastle[j];
                        var marker = Instantiate(pathMarkerPrefab);
                        var markerTransform = marker.transform;
                        markerTransform.position = curvePoint;
                        markerTransform.localScale = Vector3.one;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the first item of the unlocked world as level number ((worldNumber−1)·N)+1, at
        /// index one less, and returns it through both ref parameters. Its incoming path markers
        /// are drawn at 0.6 scale, while InitializeLevels draws markers at full scale.
        /// </summary>
        void RefreshLevelsAfterWorldUnlock(int worldNumber, ref LevelBoardItemBehaviour selectedLevel, ref LevelBoardItemBehaviour currentLevel)
        {
            var currentLevelNumber = ((worldNumber - 1) * LevelManager.NumberOfLevelsInWorld) + 1;
            var currentLevelToPlayIndex = currentLevelNumber - 1;
            selectedLevel = LevelBoardItemsList[currentLevelToPlayIndex];
            currentLevel = selectedLevel;

            var definition = LevelMapDefinitionProvider.GetDefinition(new Vector2(0f, -595), 100f);

            var castle = definition.Castles[currentLevelToPlayIndex];
            for (var j = 1; j < castle.SmoothCurveFromPreviousCastle.Length; j++)
            {
                var curvePoint = castle.SmoothCurveFromPreviousCastle[j];
                var marker = Instantiate(pathMarkerPrefab);
                var markerTransform = marker.transform;
                markerTransform.position = curvePoint;
                markerTransform.localScale = Vector3.one * 0.6f;
            }
        }

        /// <summary>
        /// Moves the selection back by one from the first selected item found. The loop starts at
        /// index 1, so the first item never moves back. Unlike SelectNextLevel, it does not ask
        /// whether the level can start.
        /// </summary>
        public void SelectPrevLevel()
        {
            RectTransform target = null;
            for (int i = 1; i < LevelBoardItemsList.Count; i++)
            {
                var item = LevelBoardItemsList[i];
                var isCurrent = item.IsSelected;

                if(isCurrent)
                {
                    var currentLevelItemBehaviour = LevelBoardItemsList[i - 1];
                    item.IsSelected = false;
                    currentLevelItemBehaviour.IsSelected = true;
                    target = currentLevelItemBehaviour.RectTransform;

                    SelectLevel(target, true);
                    break;
                }
            }
        }

        /// <summary>
        /// Moves forward only when the next level can start. The loop stops one item short of the
        /// end, so it never reads past the list.
        /// </summary>
        public void SelectNextLevel()
        {
            RectTransform target = null;
            var listCount = LevelBoardItemsList.Count - 1;
            for (var i = 0; i < listCount; i++)
            {
                var item = LevelBoardItemsList[i];
                var isCurrent = item.IsSelected;

                if (isCurrent)
                {
                    var nextLevelItemBehaviour = LevelBoardItemsList[i + 1];
                    if (Game.Level.CanStart(nextLevelItemBehaviour.Level.Id))
                    {
                        item.IsSelected = false;
                        nextLevelItemBehaviour.IsSelected = true;
                        target = nextLevelItemBehaviour.RectTransform;

                        SelectLevel(target, true);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Clears the pending level-to-play id before any other check, so the completion sequence
        /// is tried at most once per pending id. It plays only when the level exists, has a next
        /// level in an unlocked world, and is completed. The dictionary lookups throw if either
        /// item is missing.
        /// </summary>
        private void TryCompleteLevel()
        {
            var currentLevelToPlayId = Game.Level.GetCurrentLevelIdToPlay();
            if(currentLevelToPlayId == null)
            {
                return;
            }

            Game.Level.SetCurrentLevelIdToPlay(null);

            var level = Game.Level.GetLevel(currentLevelToPlayId);
            if (level == null)
            {
                return;
            }

            var nextLevel = Game.Level.GetNextLevel(level.Id);
            if (nextLevel == null)
            {
                return;
            }

            if (!Game.Level.GetWorld(nextLevel.WorldNumber).IsUnlocked)
            {
                return;
            }

            if (level.IsCompleted)
            {
                var completedLevelItem = LevelBoardItemsDictionary[level.Id];
                var nextLevelItem = LevelBoardItemsDictionary[nextLevel.Id];

                _completeLevelDisplayRequest.CompletedLevelItem = completedLevelItem;
                _completeLevelDisplayRequest.NextLevelItem = nextLevelItem;

                // After the completed item's stars finish animating, the callback clears that
                // item's selection and moves the player and camera smoothly to the next item.
                completeLevelDisplay.Show(
                    _completeLevelDisplayRequest, 
                    (current, next) =>
                    {
                        DeselectLevel(current);
                        SelectLevel(next, true);
                    });
            }
        }

        /// <summary>
        /// A null item is ignored.
        /// </summary>
        private void SelectLevel(LevelBoardItemBehaviour levelToSelect, bool smoothSnap)
        {
            if (levelToSelect != null)
            {
                levelToSelect.IsSelected = true;
                var target = levelToSelect.RectTransform;
                SelectLevel(target, smoothSnap);
            }
        }

        /// <summary>
        /// The player is placed 0.1 units below the target. The camera is given its smoothing mode
        /// first, and then only the target's x to move to.
        /// </summary>
        private void SelectLevel(RectTransform target, bool smoothCamera)
        {
            var player = _playerTr;

            player.position = target.position + new Vector3(0f, -0.1f, 0f);
            LevelMapCameraBehavior.Current.ChangeSmoothly(smoothCamera);
            LevelMapCameraBehavior.Current.RequestChangePositionTo(target.position.x);
        }

        private void DeselectLevel(LevelBoardItemBehaviour levelToDeselect)
        {
            levelToDeselect.IsSelected = false;
        }

        /// <summary>
        /// Stopping before Play restarts the effect from the beginning even if it was already
        /// running. The effect sits at a fixed offset from the item, and the item is enlarged to
        /// 1.2 scale.
        /// </summary>
        private void MarkCurrentLevel(LevelBoardItemBehaviour levelToSelect)
        {
            Vector3 targetPosition = levelToSelect.RectTransform.position;
            _currentLevelFxTr.position = targetPosition + new Vector3(0.67f, 1.72f, 0f);
            _currentLevelFxPs.Stop();
            _currentLevelFxPs.Play();
            levelToSelect.RectTransform.localScale = Vector3.one * 1.2f;
        }

        /// <summary>
        /// 80 is the default sorting order offset. The method is public so other code can restore
        /// the default after changing it.
        /// </summary>
        public void ChangePlayerSortingOrderToDefault()
        {
            ChangePlayerSortingOrder(80);
        }

        public void ChangePlayerSortingOrder(int order)
        {
            _playerSpriteSortingModifier.ChangeSortingOrderOffset(order);
        }
    }
}

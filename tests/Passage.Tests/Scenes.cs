/*
 * Builds, in code, the object trees that the game's scenes and prefabs would hold, so tests can
 * run scripts against them. Scenes supplies small builders (children, materials, sprites, the
 * sound controller, the UI manager, the board and the executor scene) and hooks them into scene
 * loading through Engine.SceneBuilder. Prefabs.Make creates a prefab root with a RectTransform,
 * adds the script and the components listed beside it, then walks the script's serialized fields
 * by reflection. Each unset field gets a new child, a new prefab, a filled plain object, an
 * enclosing script, or whatever the caller's `given` returns. The list of enclosing objects passed
 * down that walk caps its depth and lets nested scripts point back at their holders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.UI.Base;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Castle;
using Passage.Assets.Scripts.Castle.UI;
using Passage.Assets.Scripts.Fx;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.PassageBoard.BoardBuilding;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PassageBoard.CameraWork;
using Passage.Assets.Scripts.PassageBoard.Wall.TileModel;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Assets.Scripts.UI.EditorMenu;
using Passage.Assets.Scripts.UI.Hud;
using Passage.Assets.Scripts.UI.LevelCompleted;
using Passage.Assets.Scripts.UI.Question;
using Passage.Assets.Scripts.UI.Shop;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Passage.Tests
{
    /// <summary>
    /// The objects of the game's scenes and prefabs that the tests build, as those files would
    /// hold them.
    /// </summary>
    internal static class Scenes
    {
        /// <summary>
        /// Creates a named object under the parent. Passing false to SetParent keeps the child's
        /// local position, rotation and scale. The active flag is set after parenting, so a child
        /// made inactive stays hidden until something shows it.
        /// </summary>
        public static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            child.SetActive(active);
            return child;
        }

        /// <summary>
        /// Adds the component to a new active child and returns the component, not the object.
        /// </summary>
        public static T Child<T>(GameObject parent, string name) where T : Component
        {
            return Child(parent, name).AddComponent<T>();
        }

        /// <summary>The errors and exceptions logged from now on.</summary>
        public static List<string> LogErrors()
        {
            // Only Error and Exception entries are kept, each as the message, a newline, then the
            // stack trace. The handler is never unsubscribed, so the returned list keeps
            // collecting for as long as the process runs.
            var errors = new List<string>();
            Application.logMessageReceived += (message, stackTrace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(message + "\n" + stackTrace);
            };
            return errors;
        }

        /// <summary>The scene's objects are built when it loads; other scenes as before.</summary>
        public static void WhenLoaded(string sceneName, Action build)
        {
            // Each call wraps the builder that was set before it, so builders chain. After
            // WhenLoaded("A", a) and then WhenLoaded("B", b), loading "A" fails the outer match on
            // "B", falls to the previous builder and runs a. A second registration for the same
            // name wins, because its match runs first and never calls the one before.
            var previousBuilder = Engine.SceneBuilder;
            Engine.SceneBuilder = name =>
            {
                if (name == sceneName) build();
                else if (previousBuilder != null) previousBuilder(name);
            };
        }

        public static Material NewMaterial()
        {
            // The material carries a 512×512 texture as its main texture rather than none.
            return new Material { mainTexture = new Texture2D(512, 512) };
        }

        public static Sprite NewSprite()
        {
            // A 1×1 sprite with no texture and its pivot at the corner; any sprite slot can be
            // given one.
            return Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
        }

        /// <summary>
        /// As the scenes hold it: an AudioSource and one mixer group of its own mixer per slot.
        /// Start runs on the next frame and applies the saved options.
        /// </summary>
        public static SoundController SoundController()
        {
            // The AudioSource is added before the controller. Unity runs Awake as a component is
            // added to an active object, so the source already exists by then.
            var soundObject = new GameObject("SoundController");
            soundObject.AddComponent<AudioSource>();
            var sound = soundObject.AddComponent<SoundController>();
            sound.musicEditorMixer = new AudioMixerGroup(new AudioMixer());
            sound.musicGameplayMixer = new AudioMixerGroup(new AudioMixer());
            sound.musicLevelMapMixer = new AudioMixerGroup(new AudioMixer());
            // The level map's sound slot shares the level map's music group and so its mixer. The
            // other slots each get a mixer of their own, so a volume set on one leaves the others
            // as they are.
            sound.soundLevelMapMixer = sound.musicLevelMapMixer;
            sound.soundGameplayMixer = new AudioMixerGroup(new AudioMixer());
            sound.musicCastleMixer = new AudioMixerGroup(new AudioMixer());
            return sound;
        }

        /// <summary>
        /// A scene's UI: a UiManager on the root canvas whose prefab fields hold the popup shell,
        /// its contents (Prefabs.Make) and the loading screen, which the scene may hold already.
        /// </summary>
        public static UiManager Ui(bool loadingScreenInScene = false)
        {
            // The canvas sits on the same root object as the UiManager, and the screens built
            // later are parented under it.
            var root = new GameObject("UiManager");
            var ui = root.AddComponent<UiManager>();
            ui.canvas = root.AddComponent<Canvas>();
            // With the flag set, the scene gets a loading screen of its own besides the prefab
            // assigned on the next lines.
            if (loadingScreenInScene) Child<LoadingUiBehaviour>(root, "LoadingUi");
            ui.loadingUiPrefab = Engine.CreatePrefab("Loading");
            ui.loadingUiPrefab.AddComponent<LoadingUiBehaviour>();
            ui.UiPopupPrefab = Prefabs.Make<UiPopupBehavior>("Popup").gameObject;
            ui.UiInfoContentPrefab = Prefabs.Make<UiInfoContentBehavior>("Info").gameObject;
            ui.UiQuestionContentPrefab = Prefabs.Make<UiQuestionContentBehavior>("Question").gameObject;
            ui.UiSellQuestionContentPrefab = Prefabs.Make<UiSellQuestionContentBehaviour>("SellQuestion").gameObject;
            ui.UiLevelApprovedContentPrefab = Prefabs.Make<UiLevelApprovedContentBehavior>("LevelApproved").gameObject;
            // The failed popup's content: a try-again button and, from level 4, the booster bar.
            ui.UiLevelFailedContentPrefab = Prefabs.Make<UiLevelFailedContentBehavior>("LevelFailed").gameObject;
            // The shop's offer of the missing currency.
            ui.UiSingleShopContentPrefab = Prefabs.Make<UiSingleShopContentBehavior>("SingleShop").gameObject;
            // The defense log is wired by hand: its row prefab with its texts, stars, buttons and
            // player look, and its panels.
            ui.UiDefenseLogContentPrefab = DefenseLogPrefab();
            return ui;
        }

        /// <summary>The defense log with its row.</summary>
        private static GameObject DefenseLogPrefab()
        {
            // The row is a prefab of its own. The log holds it as itemPrefab rather than as a
            // child.
            var itemPrefab = Engine.CreatePrefab("DefenseLogItem");
            var item = itemPrefab.AddComponent<DefenseLogItemUiBehaviour>();
            item.playerName = Child<Text>(itemPrefab, "PlayerName");
            item.level = Child<Text>(itemPrefab, "Level");
            item.coins = Child<Text>(itemPrefab, "Coins");
            item.star1 = Child<Image>(itemPrefab, "Star1");
            item.star2 = Child<Image>(itemPrefab, "Star2");
            item.star3 = Child<Image>(itemPrefab, "Star3");
            item.princessImage = Child<Image>(itemPrefab, "Princess");
            item.revengeButton = Child<Button>(itemPrefab, "Revenge");
            item.watchButton = Child<Button>(itemPrefab, "Watch");
            // The look is shown only for rows scrolled into view (OnScrollViewChanged).
            item.player = Child(itemPrefab, "Player", false);
            item.customization = item.player.AddComponent<PlayerBoardObjectCustomLookBehavior>();
            // The look's model parts are plain objects created with their constructors; no child
            // objects stand behind them.
            item.customization.ModelColorizedParts = new PlayerModelColorizedParts();
            item.customization.ModelUp = new PlayerModelUp();
            item.customization.ModelHorizontal = new PlayerModelHorizontal();
            item.customization.ModelDown = new PlayerModelDown();

            var logPrefab = Engine.CreatePrefab("DefenseLog");
            var log = logPrefab.AddComponent<UiDefenseLogContentBehavior>();
            log.content = Child<RectTransform>(logPrefab, "Content").gameObject;
            // Items sits under Content, not directly under the log's root.
            log.itemsPlaceholder = Child(log.content, "Items");
            log.itemPrefab = itemPrefab;
            log.mazeRankInfoPanel = Child(logPrefab, "MazeRank");
            log.defenceLogPanel = Child(logPrefab, "Log");
            return logPrefab;
        }

        /// <summary>The board scenes' camera.</summary>
        public static void BoardCamera()
        {
            var cameraObject = new GameObject("Main Camera");
            // The Camera is added before the camera behaviour, so it is on the object when that
            // behaviour's Awake runs.
            cameraObject.AddComponent<Camera>().orthographicSize = 6;
            cameraObject.AddComponent<PassageBoardCameraBehavior>();
        }

        /// <summary>
        /// The board: pool feed with the debris, floor, walls, the spawner with the prefabs of the
        /// player, start point, exit, key and spikes, and the builder. The other board objects'
        /// prefabs are not written, so layouts hold no other objects.
        /// </summary>
        public static BoardBuilderBehavior Board()
        {
            var board = new GameObject("Board");
            // The debris prefab gets its SpriteRenderer before DebrisBehavior, so the renderer is
            // on the object when the behaviour is added.
            var objectDebris = Engine.CreatePrefab("Debris");
            objectDebris.AddComponent<SpriteRenderer>();
            objectDebris.AddComponent<DebrisBehavior>();
            board.AddComponent<PoolFeedBehavior>().DebrisPrefab = objectDebris;
            board.AddComponent<FloorBuilderBehavior>().FloorMaterial = NewMaterial();
            // Every builder component sits on the one Board object. BoardBuilderBehavior is added
            // last, so all the others exist when its Awake runs.
            var walls = board.AddComponent<WallBuilderBehavior>();
            walls.WallMaterial = NewMaterial();
            walls.ShadowMaterial = NewMaterial();
            var debris = Engine.CreatePrefab("WallDebris").AddComponent<WallDebrisBehavior>();
            debris.SmallSprites = new[] { NewSprite() };
            // Small and large debris use the same one-sprite array.
            debris.LargeSprites = debris.SmallSprites;
            debris.Renderer = debris.gameObject.AddComponent<SpriteRenderer>();
            walls.DebrisPrefab = debris;
            var spawner = board.AddComponent<BoardBuilderGameObjectSpawnerBehavior>();
            // PlayerPrefab builds the whole player tree, not just a bare prefab.
            spawner.playerPrefab = PlayerPrefab();
            spawner.startPointPrefab = Engine.CreatePrefab("StartPoint");
            spawner.startPointPrefab.AddComponent<StartPointBoardObjectBehavior>();
            spawner.exitPrefab = Engine.CreatePrefab("Exit");
            // The exit gets its collider, animator and audio source before its behaviour, in the
            // order the lines add them.
            spawner.exitPrefab.AddComponent<BoxCollider2D>();
            spawner.exitPrefab.AddComponent<Animator>();
            spawner.exitPrefab.AddComponent<AudioSource>();
            spawner.exitPrefab.AddComponent<ExitBoardObjectBehavior>();
            spawner.keyPrefab = Engine.CreatePrefab("Key");
            spawner.keyPrefab.AddComponent<Animator>();
            spawner.keyPrefab.AddComponent<BoxCollider2D>();
            spawner.keyPrefab.AddComponent<SpriteRenderer>().sprite = NewSprite();
            spawner.keyPrefab.AddComponent<KeyBoardObjectBehavior>();
            spawner.spikesPrefab = Engine.CreatePrefab("Spikes");
            spawner.spikesPrefab.AddComponent<Animator>();
            spawner.spikesPrefab.AddComponent<SpriteRenderer>().sprite = NewSprite();
            spawner.spikesPrefab.AddComponent<BoxCollider2D>();
            // C# evaluates the left side of this assignment first, so the spikes' audio behaviour
            // is added before the AudioSource that it is then given.
            spawner.spikesPrefab.AddComponent<SpikesBoardObjectAudioBehavior>().AudioSource = spawner.spikesPrefab.AddComponent<AudioSource>();
            spawner.spikesPrefab.AddComponent<SpikesBoardObjectBehavior>();
            return board.AddComponent<BoardBuilderBehavior>();
        }

        /// <summary>The player as the board's prefab holds it: body, probe, display with its three models.</summary>
        public static GameObject PlayerPrefab()
        {
            var player = Engine.CreatePrefab("Player");
            // Body and collider come before the movement and player behaviours added further down.
            player.AddComponent<Rigidbody2D>();
            player.AddComponent<BoxCollider2D>();
            player.AddComponent<MovingBoardObjectBehavior>();
            Child<ProbeBehavior>(player, "Probe");
            var display = Child(player, "Display");
            var displayBehavior = display.AddComponent<PlayerBoardObjectDisplayBehavior>();
            // Up, Left and Down are empty children of the display that serve as the three models.
            displayBehavior.ModelForUp = Child(display, "Up");
            displayBehavior.ModelForLeft = Child(display, "Left");
            displayBehavior.ModelForDown = Child(display, "Down");
            displayBehavior.Animator = display.AddComponent<Animator>();
            player.AddComponent<AudioSource>();
            // One walk clip slot, whose clip is null.
            player.AddComponent<PlayerBoardObjectAudioBehavior>().WalkClips = new AudioClip[] { null };
            // The player behaviour is added last, after every component and child it sits beside.
            player.AddComponent<PlayerBoardObjectBehavior>();
            return player;
        }

        /// <summary>
        /// The executor scene's objects: the camera, the UI manager with the screens it shows (the
        /// opponent screen, the HUD's score and ghost bar, the reward doors and the summary of a
        /// passed level), and the board before the executor, whose Start loads and builds the level.
        /// </summary>
        public static void ExecutorScene()
        {
            BoardCamera();
            // The executor scene keeps its own loading screen in the scene, as well as the loading
            // prefab that Ui always sets.
            var ui = Ui(loadingScreenInScene: true);
            var canvas = ui.canvas.gameObject;

            // The opponent screen is set as a prefab field on the UI manager. The score indicator
            // and ghost bar below are live children of the canvas.
            ui.playOnlineUiPrefab = Prefabs.Make<PlayOnlineUiBehaviour>("PlayOnlineUi").gameObject;
            // The score indicator's body, leaderboard button and two score texts are all children
            // of its own object.
            var score = Child<ScoreIndicatorBehavior>(canvas, "ScoreIndicator");
            score.Body = Child(score.gameObject, "Body");
            score.ShowLeaderboardsButton = Child<Button>(score.gameObject, "Leaderboards");
            score.AttackScoreText = Child<Text>(score.gameObject, "AttackScore");
            score.DefenseScoreText = Child<Text>(score.gameObject, "DefenseScore");
            var ghostBar = Child<UiGhostModeBehavior>(canvas, "GhostMode");
            ghostBar.ProgressBar = Child<Scrollbar>(ghostBar.gameObject, "Progress");
            ui.levelPassRevardUIPrefab = RewardDoorsPrefab();
            ui.levelPassSummaryUIPrefab = SummaryScreenPrefab();

            // The board is built first, so the executor can be handed its builder before the
            // executor's Start runs on a later frame.
            var builder = Board();
            new GameObject("BoardExecutor").AddComponent<BoardExecutorBehavior>().boardBuilderBehavior = builder;
        }

        /// <summary>The reward doors shown after passing a level with a princess.</summary>
        private static GameObject RewardDoorsPrefab()
        {
            // The door is a prefab script whose Canvas, RectTransform, icons, value text and
            // effects all live on or under its own object.
            var door = Engine.CreatePrefab("RewardDoor").AddComponent<RewardDoorBehavior>();
            door.gameObject.AddComponent<Animator>();
            door.Canvas = door.gameObject.AddComponent<Canvas>();
            door.RectTransform = door.gameObject.AddComponent<RectTransform>();
            door.PrincessIcon = Child<Image>(door.gameObject, "Princess");
            door.AlternatePrincess = Child<Image>(door.gameObject, "AlternatePrincess");
            door.GemIcon = Child(door.gameObject, "Gem");
            door.CoinsIcon = Child(door.gameObject, "Coins");
            door.Value = Child<Text>(door.gameObject, "Value");
            door.GlowFx = Child(door.gameObject, "Glow");
            door.SelectedIcon = Child(door.gameObject, "Selected");

            var screen = Engine.CreatePrefab("LevelPassReward");
            screen.AddComponent<Animator>();
            var rewards = screen.AddComponent<LevelPassRewardUiBehavior>();
            // The screen holds the door as a prefab reference; Doors1 and Doors2 are the panels
            // meant to hold door copies.
            rewards.RewardDoorUiPrefab = door;
            rewards.DoorPanel1Transform = Child<RectTransform>(screen, "Doors1");
            rewards.DoorPanel2Transform = Child<RectTransform>(screen, "Doors2");
            rewards.ChooseDoorsTitle = Child(screen, "ChooseTitle");
            // Each title is an object with its text as a child, so the title can be shown or
            // hidden as a whole.
            rewards.ChooseDoorsTitleText = Child<Text>(rewards.ChooseDoorsTitle, "Text");
            rewards.PrincessRewardTitle = Child(screen, "PrincessTitle");
            rewards.PrincessRewardTitleText = Child<Text>(rewards.PrincessRewardTitle, "Text");
            rewards.GemRewardTitle = Child(screen, "GemTitle");
            rewards.GemRewardTitleText = Child<Text>(rewards.GemRewardTitle, "Text");
            rewards.CoinsRewardTitle = Child(screen, "CoinsTitle");
            rewards.CoinsRewardTitleText = Child<Text>(rewards.CoinsRewardTitle, "Text");
            rewards.AcceptButton = Child(screen, "Accept");
            rewards.WakeUpButton = Child(screen, "WakeUp");
            rewards.WakeUpButton.AddComponent<RectTransform>();
            rewards.WakeUpButton.AddComponent<Canvas>();
            rewards.TryAgainButton = Child(screen, "TryAgain");
            // The try-again button holds two cost badges, gems and coins, each with its own text
            // child.
            rewards.TryAgainGemCost = Child(rewards.TryAgainButton, "GemCost");
            rewards.TryAgainCoinsCost = Child(rewards.TryAgainButton, "CoinsCost");
            rewards.TryAgainGemCostText = Child<Text>(rewards.TryAgainGemCost, "Text");
            rewards.TryAgainCoinsCostText = Child<Text>(rewards.TryAgainCoinsCost, "Text");
            rewards.OpenPrincessDoorFxPrefab = Engine.CreatePrefab("OpenPrincessDoorFx");
            rewards.OpenPrincessDoorFxPrefab.AddComponent<DoorFxScalerBehavior>();
            var scoreFx = Engine.CreatePrefab("CollectScoreFx").AddComponent<CollectScoreFxBehavior>();
            // The score effect's Source and Target are the transforms of two children of the
            // effect's own object.
            scoreFx.Source = Child(scoreFx.gameObject, "Source").transform;
            scoreFx.Target = Child(scoreFx.gameObject, "Target").transform;
            rewards.CollectAttackScoreFxPrefab = scoreFx;
            return screen;
        }

        /// <summary>The level summary shown after a pass, its panels hidden until it fills them.</summary>
        private static GameObject SummaryScreenPrefab()
        {
            var screen = Engine.CreatePrefab("LevelPassSummary");
            screen.AddComponent<Animator>();
            var summary = screen.AddComponent<LevelPassSummaryUiBehaviour>();
            summary.Title = Child<Text>(screen, "Title");
            // Score, experience and coins are counters, built by Counter on the same screen.
            summary.Score = Counter(screen, "Score");
            summary.ExperienceScore = Counter(screen, "Experience");
            summary.CoinsScore = Counter(screen, "Coins");
            summary.leaderboardPanel = Child(screen, "LeaderboardPanel");
            // Best, both score panels and the three buttons start inactive.
            summary.BestLabel = Child(screen, "Best", false);
            summary.CoinsScorePanel = Child(screen, "CoinsPanel", false);
            summary.ExperienceScorePanel = Child(screen, "ExperiencePanel", false);
            summary.CoinsIcon = Child<Image>(screen, "CoinsIcon");
            summary.ExpIcon = Child<Image>(screen, "ExperienceIcon");
            summary.DoubleRewardButton = Child(screen, "DoubleReward", false);
            summary.RestartButton = Child(screen, "Restart", false);
            summary.RestartButton.AddComponent<RectTransform>();
            summary.NextButton = Child(screen, "Next", false);
            summary.NextButton.AddComponent<RectTransform>();
            // Make returns the LeaderboardUiBehaviour component, and Beside also puts an Image on
            // its object.
            summary.leaderboardUiPrefab = Prefabs.Make<LeaderboardUiBehaviour>("Leaderboard");
            return screen;
        }

        /// <summary>
        /// A counter is a Text child with an IncrementTextBehaviour on the same object.
        /// </summary>
        private static IncrementTextBehaviour Counter(GameObject parent, string name)
        {
            var counter = Child<Text>(parent, name).gameObject;
            return counter.AddComponent<IncrementTextBehaviour>();
        }
    }

    /// <summary>
    /// Prefabs holding a script, built as their files would hold them: every serialized field that
    /// a script leaves unset gets an object of its type under the script's object (a prefab when
    /// the field names one; what `given` answers for a field instead, Missing.Value leaving it unset).
    /// </summary>
    internal static class Prefabs
    {
        /// <summary>Components that a script's object carries beside it in the prefab.</summary>
        private static readonly Dictionary<Type, Type[]> Beside = new Dictionary<Type, Type[]>
        {
            { typeof(PrincesSlotListBehavior), new[] { typeof(GridLayoutGroup) } },
            { typeof(PrincesSlotBehavior), new[] { typeof(Button) } },
            { typeof(UiButtonBehavior), new[] { typeof(Button) } },
            { typeof(Button), new[] { typeof(Image) } },
            { typeof(LevelBoardDetailsUiBehaviour), new[] { typeof(Animator) } },
            { typeof(LeaderboardUiBehaviour), new[] { typeof(Image) } },
        };

        /// <summary>The script of each prefab field that the scripts instantiate.</summary>
        private static readonly Dictionary<string, Type> PrefabScripts = new Dictionary<string, Type>
        {
            { "ButtonPrefab", typeof(UiButtonBehavior) },
            { "TabPrefab", typeof(UiPopupTabBehavior) },
            { "TabWithIconPrefab", typeof(UiPopupTabWithIconBehavior) },
            { "LeaderboardItemPrefab", typeof(UiLeaderboardItemBehaviour) },
            { "ObjectIconPrefab", typeof(UiObjectUpgradeIconBehaviour) },
        };

        /// <summary>
        /// A missing `given` is replaced by one that answers null for every field, and null means
        /// "make one". To leave a field unset, `given` must answer Missing.Value instead.
        /// </summary>
        public static T Make<T>(string name, Func<FieldInfo, object> given = null) where T : Component
        {
            return (T)Make(typeof(T), name, given ?? (f => null));
        }

        private static Component Make(Type type, string name, Func<FieldInfo, object> given)
        {
            // The root is a prefab with a RectTransform. The fill starts with no enclosing
            // objects, so the root's own fields are at the first depth.
            GameObject root = Engine.CreatePrefab(name);
            root.AddComponent<RectTransform>();
            Component component = Add(root, type);
            Fill(component, root, given, new List<object>());
            return component;
        }

        /// <summary>
        /// Components listed as beside a type are added first, depth first, so the type's own Awake
        /// already finds them.
        /// </summary>
        private static Component Add(GameObject go, Type type)
        {
            Type[] beside;
            if (Beside.TryGetValue(type, out beside))
            {
                foreach (Type t in beside) Add(go, t);
            }
            // An existing component is reused, so a type that is reached twice, once through
            // Beside and once directly, is not added a second time.
            Component component = go.GetComponent(type) ?? go.AddComponent(type);
            // A button script works the button beside it.
            if (component is UiButtonBehavior) ((UiButtonBehavior)component).Button = go.GetComponent<Button>();
            return component;
        }

        private static void Fill(object target, GameObject holder, Func<FieldInfo, object> given, List<object> holders)
        {
            // The chain is copied before the target is appended. Sibling fields each extend their
            // own copy and never see one another's branches.
            holders = new List<object>(holders) { target };
            // The walk goes from the most derived type up through its bases and stops at the first
            // type outside the game's assembly, so fields of Unity's base classes are never
            // filled.
            for (Type t = target.GetType(); t != null && t.Assembly == typeof(GameManager).Assembly; t = t.BaseType)
            {
                // DeclaredOnly makes each field come up once, under the type that declares it.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only fields Unity would serialize count: public ones, or private ones marked
                    // SerializeField, excluding readonly ones.
                    if (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    object current = f.GetValue(target);
                    // Unity objects are tested with Unity's own null check, so a destroyed or
                    // missing reference counts as unset. Any other non-null value counts as set,
                    // which includes every value-type field, since it boxes to non-null.
                    if (current is Object ? (Object)current != null : current != null) continue;
                    object value = given(f);
                    if (value == Missing.Value) continue;
                    // A made value can still be null, for example for an abstract type or past the
                    // depth limit, and the field then stays unset.
                    if (value == null) value = Make(holder, f, given, holders);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        private static object Make(GameObject parent, FieldInfo f, Func<FieldInfo, object> given, List<object> holders)
        {
            Type type = f.FieldType;
            // Only a name ending in "Prefab" counts as a prefab. That decides whether a new object
            // is a detached prefab or a child of the holder.
            bool prefab = f.Name.EndsWith("Prefab");
            if (type == typeof(CastlePropertyTypeIcon[]))
            {
                // One icon per property type, as the castle's prefabs list them.
                return Enum.GetValues(typeof(CastlePropertyType)).Cast<CastlePropertyType>()
                    .Select(propertyType => new CastlePropertyTypeIcon { Type = propertyType }).ToArray();
            }
            // A component array that is not a prefab field gets eight children, named after the
            // field with 0 to 7 appended (a field named Layers gives Layers0 to Layers7), each
            // carrying one element.
            if (type.IsArray && typeof(Component).IsAssignableFrom(type.GetElementType()) && !prefab)
            {
                // Layers and the like: a few objects of the element's type.
                Array layers = Array.CreateInstance(type.GetElementType(), 8);
                for (int i = 0; i < layers.Length; i++) layers.SetValue(Add(Child(parent, f.Name + i), type.GetElementType()), i);
                return layers;
            }
            // Every other array, including component arrays named as prefabs, is set to an empty
            // array rather than left null.
            if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
            if (type == typeof(GameObject))
            {
                Type script;
                // A named prefab script is made with the same `given`, but with a fresh chain of
                // its own, because Make starts it from an empty list.
                if (PrefabScripts.TryGetValue(f.Name, out script)) return Make(script, f.Name, given).gameObject;
                GameObject made = prefab ? Engine.CreatePrefab(f.Name) : Child(parent, f.Name);
                // An object named as a button is one.
                if (f.Name.EndsWith("Button")) Add(made, typeof(Button));
                return made;
            }
            // GameObjects and arrays are handled above and are made at any depth. Past five
            // enclosing objects, fields of other types are left unset, which stops endless nesting
            // when scripts hold each other.
            if (holders.Count > 5 || type.IsAbstract) return null;
            bool game = type.Assembly == typeof(GameManager).Assembly;
            if (!typeof(Component).IsAssignableFrom(type))
            {
                // A serialized plain class of the game's: Unity makes it with its fields.
                if (!type.IsClass || !game || type.GetConstructor(Type.EmptyTypes) == null) return null;
                object plain = Activator.CreateInstance(type);
                // A plain object gets no object of its own; its fields are filled under the same
                // parent as its holder.
                Fill(plain, parent, given, holders);
                return plain;
            }
            // A script that names the script holding it points back at it.
            object holder = prefab ? null : holders.LastOrDefault(type.IsInstanceOfType);
            if (holder != null) return holder;
            GameObject go = prefab ? Engine.CreatePrefab(f.Name) : Child(parent, f.Name);
            // Every made component's object carries a RectTransform, as UI objects do.
            go.AddComponent<RectTransform>();
            Component component = Add(go, type);
            // Only the game's own scripts are filled further. Unity components such as Text keep
            // their defaults.
            if (game) Fill(component, go, given, holders);
            return component;
        }

        /// <summary>
        /// Children made during the fill carry a RectTransform, unlike those from Scenes.Child with
        /// no component type.
        /// </summary>
        private static GameObject Child(GameObject parent, string name)
        {
            return Scenes.Child<RectTransform>(parent, name).gameObject;
        }
    }
}

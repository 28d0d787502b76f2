/*
 * Unity component that survives scene loads and owns the main story. It builds the story's ordered
 * item list and passes the shared context to each item. MainStoryProvider calls FillStory with the
 * names of items already executed, then calls SetContext. When the story starts executing an item,
 * the handler adds the item's type name to the provider's executed set and reports it to
 * analytics. That item is then left out whenever FillStory next runs with the saved set.
 */
using System.Collections.Generic;
using System.Linq;
using Passage.Assets.Scripts.Ftux.MainStory.Data;
using Passage.Assets.Scripts.Ftux.MainStory.Items;
using Passage.Assets.Scripts.Ftux.StorySystem;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory
{
    public class MainStoryHostBehavior :
        MonoBehaviour,
        IStoryHost
    {
        /// <summary>
        /// Holds the same items as Story.StoryItems, kept typed so that SetContext can call
        /// WithContext on them.
        /// </summary>
        private IList<MainStoryStoryItem> _storyItems;

        public MainStoryHostBehavior()
        {

        }

        /// <summary>
        /// Set in Awake to the latest instance. MainStoryProvider.Host reads it, so this component
        /// must wake before the first Host access or Host fails on a null.
        /// </summary>
        public static MainStoryHostBehavior Current { get; private set; }

        public IStory Story { get; private set; }
        public MainStoryContext Context { get; private set; }

        private void Awake()
        {
            Current = this;

            DontDestroyOnLoad(gameObject);

            Story = new global::Passage.Assets.Scripts.Ftux.StorySystem.Story();
            Story.StoryItemExecuting += Story_StoryItemExecuting;

            _storyItems = new List<MainStoryStoryItem>();
        }

        private void Story_StoryItemExecuting(object sender, StoryItemExecutionEventArgs e)
        {
            // The plain class name is the key in the executed set and the name FillStory compares
            // against. Renaming an item class means saved progress no longer excludes it.
            var storyItemName = e.StoryItem.GetType().Name;

            // HashSet.Add ignores a name already present, so executing the same item twice records
            // it once.
            MainStoryProvider.Instance.ExecutedStoryItems.Add(storyItemName);

            Passage.Assets.Scripts.GameManagment.GameManager.Instance.Analytics.ExecuteFtuxStep(storyItemName);
        }

        /// <summary>
        /// Call order here is the order of Story.StoryItems. Each item is skipped when its class
        /// name is in storyItemsToExclude.
        /// </summary>
        public void FillStory(
            HashSet<string> storyItemsToExclude)
        {
            AddStoryItem<Initialization>(
                storyItemsToExclude);

            AddStoryItem<Level2Unlocked>(
                storyItemsToExclude);

            AddStoryItem<Level3Unlocked>(
                storyItemsToExclude);

            AddStoryItem<FirstPrincessStartedWakingUp>(
                storyItemsToExclude);

            AddStoryItem<Level4Unlocked>(
                storyItemsToExclude);

            AddStoryItem<CastleNameEntered>(
                storyItemsToExclude);

            AddStoryItem<FirstPrincessWokenUpAndPrizeGiven>(
                storyItemsToExclude);

            AddStoryItem<LeaderboardsExplained>(
                storyItemsToExclude);

            AddStoryItem<WardrobeExplained>(
                storyItemsToExclude);

            AddStoryItem<TreasuryExplained>(
                storyItemsToExclude);

            AddStoryItem<ExitedFromCastleToLevelMapWithLevel4Unlocked>(
                storyItemsToExclude);

            AddStoryItem<ShowEditor>(
                storyItemsToExclude);

            AddStoryItem<OfferRewardForBuildingMaze>(
                storyItemsToExclude);

            AddStoryItem<RewardForBuildingMazeCollected>(
                storyItemsToExclude);

            AddStoryItem<BuildingMazeChoosed>(
                storyItemsToExclude);

            AddStoryItem<BuildingMazePostponed>(
                storyItemsToExclude);

            AddStoryItem<MoneyForEditorGiven>(
                storyItemsToExclude);

            AddStoryItem<FloorCreated>(
                storyItemsToExclude);

            AddStoryItem<FreeSpikesCreated>(
                storyItemsToExclude);

            AddStoryItem<LevelApproved>(
                storyItemsToExclude);

            AddStoryItem<FakeAttackLevelPassed>(
                storyItemsToExclude);

            AddStoryItem<FakeDefenseLogWatched>(
                storyItemsToExclude);

            AddStoryItem<FakeDefenseLogRevenged>(
                storyItemsToExclude);
        }

        public void SetContext(
            MainStoryContext context)
        {
            // Only items already added receive the context, so this call has to come after
            // FillStory.
            for (var i = 0; i < _storyItems.Count; i++)
            {
                _storyItems[i].WithContext(
                    context);
            }

            Context = context;
        }

        /// <summary>
        /// Example: with the exclude set {"Initialization"}, AddStoryItem&lt;Initialization&gt;
        /// adds nothing. AddStoryItem&lt;Level2Unlocked&gt; creates one item and appends it to both
        /// Story.StoryItems and _storyItems.
        /// </summary>
        private void AddStoryItem<T>(
            HashSet<string> excludeStoryItems)
            where T : MainStoryStoryItem, new()
        {
            var type = typeof(T);

            if (!excludeStoryItems.Contains(type.Name))
            {
                var storyItem = new T();

                Story.StoryItems.Add(
                    storyItem);

                _storyItems.Add(
                    storyItem);
            }
        }
    }
}

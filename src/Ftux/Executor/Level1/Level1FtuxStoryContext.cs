/*
 * Holds the level 1 tutorial flags, which board event handlers set and story items read to decide
 * when to run.
 */
namespace Passage.Assets.Scripts.Ftux.Executor.Level1
{
    public class Level1FtuxStoryContext
    {
        /// <summary>
        /// The value is read live from the provider on every access, not cached.
        /// </summary>
        public GameControllerType GameControllerType { get { return GameControllerTypeProvider.GameControllerType; } }

        public bool YouWillNeverFindYourPrincessTapped { get; set; }

        public bool PlayerSteppedUp { get; set; }

        public bool PlayerSteppedToTheDoors { get; set; }

        public bool PlayerCollectedKey { get; set; }

        public bool LevelCompleted { get; set; }
    }
}

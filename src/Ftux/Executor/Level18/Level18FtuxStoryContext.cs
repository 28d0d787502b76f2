/*
 * Holds the level 18 tutorial flags for the intro, stepping onto the two shuriken cells, and
 * throwing from them.
 */
namespace Passage.Assets.Scripts.Ftux.Executor.Level18
{
    public class Level18FtuxStoryContext
    {
        public GameControllerType GameControllerType { get { return GameControllerTypeProvider.GameControllerType; } }

        public bool IntroTapped { get; set; }

        public bool PlayerSteppedOnFirstShuriken { get; set; }
        /// <summary>
        /// Each stepped flag is set when the player reaches the matching shuriken cell.
        /// </summary>
        public bool PlayerSteppedOnSecondShuriken { get; set; }

        public bool PlayerThrownFirstShuriken { get; set; }
        /// <summary>
        /// These are derived on each shot from the matching stepped flag.
        /// </summary>
        public bool PlayerThrownSecondShuriken { get; set; }
    }
}

/*
 * Holds the level 15 zoom tutorial flags, which event handlers set and story items read.
 */
namespace Passage.Assets.Scripts.Ftux.Executor.Level15
{
    public class Level15FtuxStoryContext
    {
        public GameControllerType GameControllerType { get { return GameControllerTypeProvider.GameControllerType; } }

        public bool BadSorcererIntroTapped { get; set; }

        public bool PlayerUsedZoomOut { get; set; }

        public bool PlayerMovedFewTimesWithoutZooming { get; set; }
    }
}

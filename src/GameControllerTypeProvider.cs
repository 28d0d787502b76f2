/*
 * Fills a nullable cache on the first read. The only value it ever assigns is Touch, so the
 * property always returns Touch.
 */
namespace Passage.Assets.Scripts
{
    public static class GameControllerTypeProvider
    {
        private static GameControllerType? _gameControllerType;
        public static GameControllerType GameControllerType {
            get
            {
                if (!_gameControllerType.HasValue)
                {
                    _gameControllerType = GameControllerType.Touch;
                }

                return _gameControllerType.Value;
            }
        }
    }
}

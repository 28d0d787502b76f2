namespace Passage.Assets.Scripts
{
    public static class CommonConstant
    {
        /// <summary>
        /// The level id of the player's own maze.
        /// </summary>
        public const string PlayerLevel = "PlayerLevel";
    }
}

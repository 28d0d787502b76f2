/*
 * Holds path constants for loading assets, such as sprite folders, a sprites configuration entry
 * and levels.
 */
using UnityEngine;

namespace Passage.Assets.Scripts
{
    public static class ResourcesPaths
    {
        #region Constants

        public const string Root = "";

        public const string PassageBoardSpritesPath = "Sprites/PassageBoard";

        /// <summary>
        /// Joined at compile time, this gives "Sprites/PassageBoard/Editor".
        /// </summary>
        public const string PassageBoardEditorSpritesPath =
            PassageBoardSpritesPath + "/Editor";

        public const string WardrobeSpritesPath = "Sprites/Castle";

        public const string SpritesConfiguration = "SpritesConfiguration";

        public const string Levels = "Levels";

        #endregion Constants
    }
}

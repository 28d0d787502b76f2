/*
 * Groups, for each scene, a sorting layer name and the sorting-order values for canvases,
 * overlays, particles and pointer arrows. Within a layer, higher orders draw on top. Each scene's
 * constants therefore form a stack from the main UI canvas up to its topmost element. Changing one
 * value can reorder that element against the others in the same scene.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

namespace Passage.Assets.Scripts
{
    public static class ScenesUiSortings
    {
        #region Types

        /// <summary>
        /// The castle scene uses the Default layer, and its stack runs 15, 210, 250, 300, 500, so
        /// the FTUX pointer arrow draws above every other value listed here.
        /// </summary>
        public static class CastleScene
        {
            #region Constants

            public const String LayerName = "Default";

            public const Int32 MainUICanvas = 15;

            public const Int32 FtuxOverlay = 210;

            public const Int32 FtuxOverOverlayCanvases = 250;

            public const Int32 OverFtuxOverlayParticles = 300;

            public const Int32 FtuxPointerArrow = 500;

            #endregion Constants
        }

        public static class LevelBoardScene
        {
            #region Constants

            public const String LayerName = "UI";

            public const Int32 MainUICanvas = 50;

            public const Int32 FtuxOverlay = 1110;

            public const Int32 FtuxOverOverlayCanvases = 1150;

            public const Int32 UiPlayer = 1300;

            public const Int32 FtuxPointerArrow = 1500;
            
            /// <summary>
            /// At 9999, the collect-score effect sits above every other value in this scene.
            /// </summary>
            public const Int32 CollectScoreFx = 9999;

            #endregion Constants
        }

        public static class PassageBoardEditorScene
        {
            #region Constants

            public const String LayerName = "UI";

            public const Int32 MainUICanvas = 1;

            public const Int32 FtuxOverlayUnderPopup = 40;

            public const Int32 FtuxOverOverlayCanvasesUnderPopup = 45;

            public const Int32 RewardDoorsParticles = 50;

            public const Int32 FtuxOverlayOverPopup = 110;

            public const Int32 FtuxOverOverlayCanvasesOverPopup = 150;

            public const Int32 FtuxAdvisor = 300;

            public const Int32 FtuxPointerArrow = 500;

            #endregion Constants
        }

        /// <summary>
        /// Shares the editor scene's first four values but raises the over-popup, advisor and arrow
        /// orders (510 to 1000). It also adds a HUD order at 8888.
        /// </summary>
        public static class PassageBoardExecutorScene
        {
            #region Constants

            public const String LayerName = "UI";

            public const Int32 MainUICanvas = 1;

            public const Int32 FtuxOverlayUnderPopup = 40;

            public const Int32 FtuxOverOverlayCanvasesUnderPopup = 45;

            public const Int32 RewardDoorsParticles = 50;

            public const Int32 FtuxOverlayOverPopup = 510;

            public const Int32 FtuxOverOverlayCanvasesOverPopup = 550;

            public const Int32 FtuxAdvisor = 800;

            public const Int32 FtuxPointerArrow = 1000;
            
            public const Int32 HudOverLevelPassReward = 8888;
            
            public const Int32 CollectScoreFx = 9999;

            #endregion Constants
        }

        #endregion Types
    }
}

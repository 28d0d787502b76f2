/*
 * Runs the game's start through Host and checks, from the lines it records, the preloader's stages
 * and progress values and the scene each run ends in. A second case sets an obsolete game version
 * on the server and presses the popup's download button.
 */
using System.IO;
using BrainCloud;
using Passage.Assets.Scripts.UI;
using Passage.Assets.Scripts.UI.Base;
using Passage.Start;
using UnityEngine;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class StartTests
    {
        [Fact]
        public void PreloaderShowsTheSixStagesInOrderThenLoadsTheLevelMap()
        {
            Player.NewDevice();
            var host = new Host(TextWriter.Null);

            // The run ends in the level map scene, with each stage recorded alongside its progress
            // value between the two scene loads.
            Assert.Equal("LevelBoardScene", host.Run(300));
            Assert.Equal(new[]
            {
                "Scene PreloaderScene", "Starting 0.1", "Authenticating 0.25", "Authenticated 0.5",
                "Initializing 0.6", "Initialized 0.8", "Loading 0.9", "Scene LevelBoardScene"
            }, host.Lines);
        }

        [Fact]
        public void ObsoleteVersionStopsAfterAuthenticatingAndItsPopupDownloadsTheNewVersion()
        {
            Player.NewDevice();
            // The server reports this build obsolete, with "new-app" as the place to get the new
            // version.
            BrainCloudServer.Instance.SetObsoleteGameVersion("99.0", "new-app");
            // The preloader scene's UI, as its scene file would hold it.
            Scenes.WhenLoaded("PreloaderScene", () => Scenes.Ui());
            var host = new Host(TextWriter.Null);

            // The run ends in no scene, and the last stage recorded is authentication.
            Assert.Null(host.Run(60));
            Assert.Equal("Authenticating 0.25", host.Lines[host.Lines.Count - 1]);
            var download = UiManager.Instance.GetOpenedPopup().Content.GetComponentInChildren<UiButtonBehavior>();
            download.Button.onClick.Invoke();
            Assert.Contains("new-app", Application.OpenedUrls);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using BrainCloud;
using Passage.Start;
using UnityEngine;
using Xunit;

namespace Passage.Tests
{
    public class StartTests
    {
        private static Host Start(out string nextScene, List<string> log, bool obsoleteVersion = false)
        {
            Player.NewDevice();
            Application.logMessageReceived += (message, stackTrace, type) => log.Add(message);
            if (obsoleteVersion)
            {
                BrainCloudServer.Instance.SetObsoleteGameVersion("99.0", "new-app");
            }

            var host = new Host(TextWriter.Null);
            nextScene = host.Run(300);
            return host;
        }

        [Fact]
        public void PreloaderShowsTheSixStagesInOrderThenLoadsTheLevelMap()
        {
            var host = Start(out string nextScene, new List<string>());

            Assert.Equal("LevelBoardScene", nextScene);
            Assert.Equal(new[]
            {
                "Scene PreloaderScene", "Starting 0.1", "Authenticating 0.25", "Authenticated 0.5",
                "Initializing 0.6", "Initialized 0.8", "Loading 0.9", "Scene LevelBoardScene"
            }, host.Lines);
        }

        [Fact]
        public void ObsoleteVersionStopsAfterAuthenticatingOnTheDownloadPath()
        {
            var log = new List<string>();
            var host = Start(out string nextScene, log, obsoleteVersion: true);

            Assert.Null(nextScene);
            Assert.Equal("Authenticating 0.25", host.Lines[host.Lines.Count - 1]);
            Assert.Contains(log, line => line.Contains("obsolete game version"));
        }
    }
}

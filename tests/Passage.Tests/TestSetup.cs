using System.IO;
using System.Reflection;
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;
using Xunit;

// The stand-in engine and the game keep static state, as a Unity player does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Passage.Tests
{
    internal static class Player
    {
        /// <summary>
        /// A fresh install on a new device: empty data folder, no objects, and no GameManager yet
        /// (a new process would have none).
        /// </summary>
        public static void NewDevice()
        {
            Engine.Reset(Path.Combine(Path.GetTempPath(), "passage-tests", Path.GetRandomFileName()));
            Engine.LogWriter = null;
            typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}

using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Foundation;
using FyberPlugin;
using System.IO;
using System.Reflection;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Start;
using UnityEngine;
using Xunit;

// The stand-in engine and the game keep static state, as a Unity player does: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Passage.Tests
{
    internal static class Player
    {
        /// <summary>
        /// A fresh install on a new device: empty data folder, no objects, and a new GameManager,
        /// as a new process would make.
        /// </summary>
        public static void NewDevice()
        {
            Boot(Path.Combine(Path.GetTempPath(), "passage-tests", Path.GetRandomFileName()));
        }

        /// <summary>
        /// The same device after the game's process ends: its data folder (and the server stand-in
        /// kept there) stays, everything in memory goes, and the start runs again to the level map.
        /// </summary>
        public static Host Restart()
        {
            Boot(Application.persistentDataPath);
            return RunStart();
        }

        /// <summary>
        /// A new process on the device whose data folder is given: the engine quits and forgets its
        /// objects, and what the game keeps in static fields starts as a new process has it.
        /// </summary>
        public static void Boot(string dataFolder)
        {
            Engine.Reset(dataFolder);
            Engine.LogWriter = null;
            Engine.SceneBuilder = null;
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.Name.EndsWith("EventAggregator") && !type.ContainsGenericParameters)
                {
                    ForgetHandlers(type);
                }
            }
            // The SDKs' static events too.
            ForgetHandlers(typeof(FyberCallback));
            ForgetHandlers(typeof(ObscuredPrefs));
            ForgetHandlers(typeof(LocalizationService));
            typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            typeof(MainStoryProvider).GetField("_host", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(MainStoryProvider.Instance, null);
            BoardSelectedBoosterManager.Instance.Clear();
            TouchKit.removeAllGestureRecognizers();
            // LevelLoader keeps the GameManager and the level of the process it was made in.
            ForgetHandlers(typeof(LevelLoader));
            typeof(LevelLoader).GetField("_gameManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LevelLoader.Instance, GameManager.Instance);
            LevelLoader.Instance.CurrentLevelInfo = null;
        }

        /// <summary>
        /// The device's server stand-in starts from the state kept on the device whose data folder
        /// is given: all devices of a test talk to one server.
        /// </summary>
        public static void UseServerOf(string serverFolder)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.Copy(Path.Combine(serverFolder, BrainCloud.BrainCloudServer.StateFileName),
                Path.Combine(Application.persistentDataPath, BrainCloud.BrainCloudServer.StateFileName), true);
        }

        /// <summary>
        /// A new player starts the game on a new device: the start runs the preloader until the
        /// level map's scene is loaded.
        /// </summary>
        public static Host StartGame()
        {
            NewDevice();
            return RunStart();
        }

        /// <summary>
        /// The start runs the preloader on the current device until the level map is loaded.
        /// </summary>
        public static Host RunStart()
        {
            var host = new Host(TextWriter.Null);
            Assert.Equal("LevelBoardScene", host.Run(300));
            return host;
        }

        /// <summary>
        /// A new process has no handlers on a type's static events, nor on the events of its static
        /// Instance: the previous device's objects are gone.
        /// </summary>
        private static void ForgetHandlers(Type type)
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
                {
                    field.SetValue(null, null);
                }
                else if (field.FieldType == type && !type.IsValueType && field.GetValue(null) is object singleton)
                {
                    // A new process's instance has the handlers its field initializers give it.
                    bool constructible = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null;
                    object fresh = constructible ? Activator.CreateInstance(type, true) : null;
                    foreach (FieldInfo handler in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        if (typeof(Delegate).IsAssignableFrom(handler.FieldType))
                        {
                            handler.SetValue(singleton, fresh == null ? null : handler.GetValue(fresh));
                        }
                    }
                }
            }
        }
    }
}

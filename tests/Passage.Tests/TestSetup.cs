using System;
using System.IO;
using System.Reflection;
using Passage.Assets.Scripts.GameManagment;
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
            Engine.Reset(Path.Combine(Path.GetTempPath(), "passage-tests", Path.GetRandomFileName()));
            Engine.LogWriter = null;
            foreach (Type type in typeof(GameManager).Assembly.GetTypes())
            {
                if (type.Name.EndsWith("EventAggregator") && !type.ContainsGenericParameters)
                {
                    ForgetHandlers(type);
                }
            }
            typeof(GameManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            // LevelLoader keeps the GameManager of the process it was made in.
            ForgetHandlers(typeof(LevelLoader));
            typeof(LevelLoader).GetField("_gameManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(LevelLoader.Instance, GameManager.Instance);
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

        /// <summary>
        /// A new player starts the game on a new device: the start runs the preloader until the
        /// level map's scene is loaded.
        /// </summary>
        public static Host StartGame()
        {
            NewDevice();
            var host = new Host(TextWriter.Null);
            Assert.Equal("LevelBoardScene", host.Run(300));
            return host;
        }
    }
}

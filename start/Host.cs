using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Ftux.MainStory;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Navigation;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Passage.Start
{
    /// <summary>
    /// Does Unity's part and no more: builds the objects of the scene that the game loads, as its
    /// scene file would hold them, steps the frame loop, and prints the loader's text and progress
    /// and each scene loaded.
    /// </summary>
    public class Host
    {
        private readonly TextWriter _output;
        private LoaderText _loaderText;

        public Host(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// What the host printed, line by line.
        /// </summary>
        public List<string> Lines { get; } = new List<string>();

        /// <summary>
        /// Loads the preloader and steps frames until the scene after it is loaded or maxFrames
        /// have run. Returns the name of that scene, or null. A scene builder already set on the
        /// engine builds its scenes' objects too.
        /// </summary>
        public string Run(int maxFrames)
        {
            string nextScene = null;
            Action<string> otherScenes = Engine.SceneBuilder;
            Engine.SceneBuilder = name =>
            {
                BuildScene(name);
                otherScenes?.Invoke(name);
            };
            SceneManager.sceneLoaded += (scene, mode) =>
            {
                _loaderText?.Flush();
                Print("Scene " + scene.name);
                if (scene.name != NavigationManager.PreloaderSceneName)
                {
                    nextScene = scene.name;
                }
            };

            SceneManager.LoadScene(NavigationManager.PreloaderSceneName);
            for (int frame = 0; frame < maxFrames && nextScene == null; frame++)
            {
                Engine.Step();
                _loaderText.Flush();
            }

            return nextScene;
        }

        private void BuildScene(string sceneName)
        {
            if (sceneName == NavigationManager.PreloaderSceneName)
            {
                BuildPreloaderScene();
            }
        }

        private void BuildPreloaderScene()
        {
            var loaderObject = new GameObject("Loader");
            var loader = loaderObject.AddComponent<LoaderBehavior>();
            loader.progressBar = new GameObject("ProgressBar").AddComponent<Image>();
            _loaderText = new GameObject("Text").AddComponent<LoaderText>();
            _loaderText.Host = this;
            _loaderText.ProgressBar = loader.progressBar;
            loader.text = _loaderText;

            var preloader = new GameObject("Preloader").AddComponent<PreloaderBehaviour>();
            preloader.loader = loader;

            new GameObject("GameManagerInitializer").AddComponent<GameManagerInitializerBehavior>();
            var mainStory = new GameObject("MainStory");
            mainStory.AddComponent<MainStoryHostBehavior>();
            mainStory.AddComponent<MainStoryGlobalObserverBehavior>();
            new GameObject("GameFocusEventManager").AddComponent<GameFocusEventManager>();

            var soundObject = new GameObject("SoundController");
            soundObject.AddComponent<AudioSource>();
            var sound = soundObject.AddComponent<SoundController>();
            // Each group has its own mixer: SoundController sets "Volume" on several of them.
            sound.musicEditorMixer = new AudioMixerGroup(new AudioMixer());
            sound.musicGameplayMixer = new AudioMixerGroup(new AudioMixer());
            sound.musicLevelMapMixer = new AudioMixerGroup(new AudioMixer());
            sound.soundLevelMapMixer = new AudioMixerGroup(new AudioMixer());
            sound.soundGameplayMixer = new AudioMixerGroup(new AudioMixer());
            sound.musicCastleMixer = new AudioMixerGroup(new AudioMixer());
        }

        private void Print(string line)
        {
            Lines.Add(line);
            _output.WriteLine(line);
        }

        /// <summary>
        /// The loader's text. LoaderBehavior sets the text before the fill amount, so a line is
        /// printed with its progress when the next text comes, or at the end of the frame.
        /// </summary>
        private class LoaderText : Text
        {
            private string _pending;

            public Host Host;
            public Image ProgressBar;

            public override string text
            {
                get { return base.text; }
                set
                {
                    Flush();
                    base.text = value;
                    _pending = value;
                }
            }

            public void Flush()
            {
                if (_pending != null)
                {
                    Host.Print(_pending + " " + ProgressBar.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                    _pending = null;
                }
            }
        }
    }
}

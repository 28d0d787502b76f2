// Stand-in for the Unity engine (audio): clips, sources and mixers keep what they are told;
// nothing is heard. Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    /// <summary>A sound asset; it has no samples here.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Plays clips as plain state: Play makes isPlaying true until Stop (no clip ever ends);
    /// PlayOneShot overlays a clip without changing isPlaying.
    /// </summary>
    public class AudioSource : Behaviour
    {
        private float _volume = 1f;
        [NonSerialized] private bool _isPlaying;

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return _isPlaying; }
        }

        public void Play()
        {
            _isPlaying = true;
        }

        public void Stop()
        {
            _isPlaying = false;
        }

        /// <summary>Nothing is heard, and a one-shot does not change isPlaying.</summary>
        public void PlayOneShot(AudioClip clip)
        {
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>Mixer whose exposed parameters keep the values set on them.</summary>
    public class AudioMixer : Object
    {
        [NonSerialized] private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        /// <summary>Sets an exposed parameter; always succeeds here.</summary>
        public bool SetFloat(string name, float value)
        {
            _parameters[name] = value;
            return true;
        }

        /// <summary>The value last set for the parameter; false when it was never set.</summary>
        public bool GetFloat(string name, out float value)
        {
            return _parameters.TryGetValue(name, out value);
        }

        /// <summary>No sound plays, so there is nothing to blend; returns at once.</summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach)
        {
        }
    }

    /// <summary>A group of a mixer; the host sets audioMixer when it builds the group.</summary>
    public class AudioMixerGroup : Object
    {
        private AudioMixer _audioMixer;

        public AudioMixerGroup(AudioMixer audioMixer)
        {
            _audioMixer = audioMixer;
        }

        public AudioMixer audioMixer
        {
            get { return _audioMixer; }
        }
    }

    /// <summary>A saved state of a mixer's settings.</summary>
    public class AudioMixerSnapshot : Object
    {
        /// <summary>No sound plays, so there is nothing to blend; returns at once.</summary>
        public void TransitionTo(float timeToReach)
        {
        }
    }
}

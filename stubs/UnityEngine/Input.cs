// Stand-in for the Unity engine (keyboard input): no key is pressed unless the host presses one
// through Engine.PressKey/ReleaseKey. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Return = 13,
        Space = 32,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        JoystickButton0 = 330,
        JoystickButton1 = 331,
        JoystickButton3 = 333
    }

    /// <summary>
    /// Key state by frame: a key pressed by the host is down from the next frame on; GetKeyDown and
    /// GetKeyUp are true only during the frame in which the key went down or up.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Up = new HashSet<KeyCode>();
        private static readonly List<KeyValuePair<KeyCode, bool>> Pending = new List<KeyValuePair<KeyCode, bool>>();

        /// <summary>
        /// No game controller is attached here, so every axis rests at 0.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static float GetAxisRaw(string axisName)
        {
            return 0f;
        }

        public static bool GetKey(KeyCode key)
        {
            return Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return Up.Contains(key);
        }

        internal static void Queue(KeyCode key, bool pressed)
        {
            Pending.Add(new KeyValuePair<KeyCode, bool>(key, pressed));
        }

        /// <summary>At the start of a frame: applies the presses and releases queued by the host.</summary>
        internal static void BeginFrame()
        {
            Down.Clear();
            Up.Clear();
            foreach (KeyValuePair<KeyCode, bool> change in Pending)
            {
                if (change.Value && Held.Add(change.Key)) Down.Add(change.Key);
                if (!change.Value && Held.Remove(change.Key)) Up.Add(change.Key);
            }
            Pending.Clear();
        }

        internal static void Reset()
        {
            Held.Clear();
            Down.Clear();
            Up.Clear();
            Pending.Clear();
        }
    }
}

namespace UnityEngine.Serialization
{
    /// <summary>Names a field's former name so that Unity can load data saved under it; no effect here.</summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        private readonly string _oldName;

        public FormerlySerializedAsAttribute(string oldName)
        {
            _oldName = oldName;
        }
    }
}

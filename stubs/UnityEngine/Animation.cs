// Stand-in for the Unity engine (animation): the Animator keeps its parameters and its current
// state as plain values; there is no state machine and no clip is played. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>An animator controller asset; it holds no states here.</summary>
    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>The state an Animator is in and how far it got (in state lengths of one second).</summary>
    public struct AnimatorStateInfo
    {
        private readonly string _name;
        private readonly float _normalizedTime;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            _normalizedTime = normalizedTime;
        }

        public float normalizedTime
        {
            get { return _normalizedTime; }
        }

        /// <summary>True for the state's name, alone or after its layer ("Base Layer.Name").</summary>
        public bool IsName(string name)
        {
            if (_name == null || name == null) return false;
            return name == _name || name.EndsWith("." + _name, StringComparison.Ordinal);
        }
    }

    /// <summary>
    /// Parameters (bools, triggers, integers) keep the values set until changed; triggers stay set
    /// until ResetTrigger, since no transition consumes them. Play puts the animator in a state whose
    /// normalizedTime grows by one per second of Time.time. Changing runtimeAnimatorController
    /// clears parameters and state.
    /// </summary>
    public class Animator : Behaviour
    {
        private RuntimeAnimatorController _controller;
        [NonSerialized] private readonly Dictionary<int, bool> _bools = new Dictionary<int, bool>();
        [NonSerialized] private readonly Dictionary<int, int> _ints = new Dictionary<int, int>();
        [NonSerialized] private string _stateName;
        [NonSerialized] private float _stateStartTime;

        /// <summary>A stable 32-bit hash of the name (FNV-1a over its UTF-16 code units).</summary>
        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in name)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)hash;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set
            {
                if (_controller == value) return;
                _controller = value;
                _bools.Clear();
                _ints.Clear();
                _stateName = null;
                _stateStartTime = Time.time;
            }
        }

        public void SetTrigger(string name)
        {
            SetTrigger(StringToHash(name));
        }

        public void SetTrigger(int id)
        {
            _bools[id] = true;
        }

        public void ResetTrigger(string name)
        {
            _bools[StringToHash(name)] = false;
        }

        public void SetBool(string name, bool value)
        {
            SetBool(StringToHash(name), value);
        }

        public void SetBool(int id, bool value)
        {
            _bools[id] = value;
        }

        public bool GetBool(string name)
        {
            return GetBool(StringToHash(name));
        }

        public bool GetBool(int id)
        {
            bool value;
            return _bools.TryGetValue(id, out value) && value;
        }

        public void SetInteger(string name, int value)
        {
            _ints[StringToHash(name)] = value;
        }

        /// <summary>Enters the state at normalizedTime (0: its start).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            _stateName = stateName;
            _stateStartTime = Time.time - normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_stateName, Time.time - _stateStartTime);
        }
    }

    /// <summary>Script attached to an animator state. No state machine runs here, so the Animator
    /// never calls it.</summary>
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.Readiness
{
    /// <summary>
    /// This behavior makes sure, that a method will only called when all observed objects
    /// are ready to do something.
    /// </summary>
    public class ReadinessGuardBehavior : MonoBehaviour
    {
        // Variables

        private bool _isWaiting = false;
        /// <summary>
        /// Objects observed since the last Reset; they are checked every FixedUpdate until all are
        /// ready.
        /// </summary>
        private List<IReady> _readies;
        private Action _callback;

        #region Unity Messages

        /// <summary>
        /// Awake this instance.
        /// </summary>
        private void Awake()
        {
            Reset();
        }

        /// <summary>
        /// Fixeds the update.
        /// </summary>
        private void FixedUpdate()
        {
            // Polls only between WaitForReadiness and the call that fires.
            if (!_isWaiting)
            {
                return;
            }

            bool isReady = true;
            // With no observed objects the check passes at once and the callback fires on the next
            // step.
            foreach (IReady gameObject in _readies)
            {
                if (!gameObject.IsReady)
                {
                    isReady = false;
                    break;
                }
            }

            if (isReady)
            {
                // Stops waiting, then fires once, so a wait that the callback starts stays. A new
                // wait keeps the observed list until Reset.
                _isWaiting = false;

                _callback();
            }
        }

        #endregion

        #region Public APIs

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            _isWaiting = false;
            _readies = new List<IReady>();
            _callback = null;
        }

        /// <summary>
        /// Waits until all observed objects are ready and then calls callback.
        /// </summary>
        /// <param name="callback">Callback.</param>
        public void WaitForReadiness(Action callback)
        {
            // A second call before firing replaces the earlier callback.
            _isWaiting = true;
            _callback = callback;
        }

        /// <summary>
        /// Observes ready.
        /// </summary>
        /// <param name="ready">Ready.</param>
        public void ObserveReadiness(IReady ready)
        {
            _readies.Add(ready);
        }

        /// <summary>
        /// Observes ready.
        /// </summary>
        /// <param name="readies">Readies.</param>
        public void ObserveReadiness(IEnumerable<IReady> readies)
        {
            _readies.AddRange(readies);
        }

        #endregion
    }
}

/*
 * Tracks whether each one-time action has been used, keeping one boolean flag per action in
 * storage and caching it in memory after the first read. WasUsed goes to storage only on a cache
 * miss, with false as the default. SetAsUsed updates the cache, stores true and raises
 * OneTimeActionUsed through the event raiser.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    public class OneTimeActionManager : IOneTimeActionManager
    {
        private readonly IStorageManager _storageManager;
        private readonly IEventRaiser _eventRaiser;
        /// <summary>
        /// Storage key prefix; the action enum's ToString name is appended to form one key per
        /// action.
        /// </summary>
        private const string OneTimeActionKey = "OneTimeAction_Used_";
        /// <summary>
        /// Memory cache of flags; a missing key means that action has not yet been read or set.
        /// </summary>
        private readonly Dictionary<OneTimeAction, bool> _oneTimeActions = new Dictionary<OneTimeAction, bool>();

        public OneTimeActionManager(IStorageManager storageManager, IEventRaiser eventRaiser)
        {
            _storageManager = storageManager;
            _eventRaiser = eventRaiser;
        }

        public event EventHandler<EventArgs> OneTimeActionUsed;

        public bool WasUsed(OneTimeAction oneTimeAction)
        {
            if (_oneTimeActions.ContainsKey(oneTimeAction))
            {
                return _oneTimeActions[oneTimeAction];
            }

            bool value = _storageManager.GetBooleanOrSetDefault(OneTimeActionKey + oneTimeAction, false);
            _oneTimeActions.Add(oneTimeAction, value);
            return value;
        }

        public void SetAsUsed(OneTimeAction oneTimeAction)
        {
            if (_oneTimeActions.ContainsKey(oneTimeAction))
            {
                _oneTimeActions[oneTimeAction] = true;
            }
            else
            {
                _oneTimeActions.Add(oneTimeAction, true);
            }

            _storageManager.SetStorageValue(OneTimeActionKey + oneTimeAction, true);
            // Raised after both the cache and storage hold true, so a handler that calls WasUsed
            // sees true.
            _eventRaiser.RaiseEvent(OneTimeActionUsed, new EventArgs());
        }
    }
}

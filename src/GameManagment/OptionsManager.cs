/*
 * Exposes the game's persisted options: music, sound, game service and Facebook connection,
 * notifications, ad removal, language, and a per-window "don't show again" flag. Each option is
 * read lazily from storage on first access with its own default and cached in a nullable field or
 * a dictionary. Setters update the cache and write through to storage at once. Only the music and
 * sound setters raise change events, through the event raiser.
 */
using System;
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    public class OptionsManager : IOptionsManager
    {
        private readonly IStorageManager _storageManager;
        private readonly IVersionManager _versionManager;
        private readonly IEventRaiser _eventRaiser;

        private const string IsMusicKey = "Options_IsMusic";
        /// <summary>
        /// Null means not yet loaded; the getter reads storage only while this is null, and any set
        /// fills it.
        /// </summary>
        private bool? _isMusic;

        private const string IsSoundKey = "Options_IsSound";
        private bool? _isSound;

        private const string IsConnectedWithGameServiceKey = "Options_IsConnectedWithGameService";
        private bool? _isConnectedWithGameService;

        private const string IsConnectedWithFacebookKey = "Options_IsConnectedWithFacebook";
        private bool? _isConnectedWithFacebook;

        private const string IsNotificationKey = "Options_IsNotification";
        private bool? _isNotification;

        private const string IsAdsRemovedKey = "Options_IsAdsRemoved";
        private bool? _isAdsRemoved;

        private const string LanguageKey = "Options_Language";
        /// <summary>
        /// Null here means both "not loaded" and "no language stored", so while storage holds null
        /// every get reads storage again.
        /// </summary>
        private string _language;

        private const string ModalWindowVisibilityKey = "Options_ModalWindowVisibility_";
        /// <summary>
        /// Visibility cached per window type; a missing key means that type has not been read or
        /// set yet.
        /// </summary>
        private readonly Dictionary<ModalWindowDontShowAgainType, bool> _modalWindowVisibility = new Dictionary<ModalWindowDontShowAgainType, bool>();

        public OptionsManager(IStorageManager storageManager, IVersionManager versionManager, IEventRaiser eventRaiser)
        {
            _storageManager = storageManager;
            _versionManager = versionManager;
            _eventRaiser = eventRaiser;
        }

        public event EventHandler<EventArgs<bool>> OnIsMusicChanged;

        public event EventHandler<EventArgs<bool>> OnIsSoundChanged;

        public bool IsMusic
        {
            get
            {
                // First access loads the stored value, with true (music on) as the default.
                if (!_isMusic.HasValue)
                {
                    _isMusic = _storageManager.GetBooleanOrSetDefault(IsMusicKey, true);
                }

                // The field was filled just above, so the false fallback of GetValueOrDefault is
                // never used here.
                return _isMusic.GetValueOrDefault();
            }
            set
            {
                _isMusic = value;
                _storageManager.SetStorageValue(IsMusicKey, value);
                // The args are passed as a factory, not a built object; the event fires on every
                // set, even when the value is unchanged.
                _eventRaiser.RaiseEvent(OnIsMusicChanged, () => new EventArgs<bool>(value));
            }
        }

        public bool IsSound
        {
            get
            {
                if (!_isSound.HasValue)
                {
                    // Same lazy load as music, also with true as the default.
                    _isSound = _storageManager.GetBooleanOrSetDefault(IsSoundKey, true);
                }

                return _isSound.GetValueOrDefault();
            }
            set
            {
                _isSound = value;
                _storageManager.SetStorageValue(IsSoundKey, value);
                _eventRaiser.RaiseEvent(OnIsSoundChanged, () => new EventArgs<bool>(value));
            }
        }

        public bool IsConnectedWithGameService
        {
            get
            {
                if (!_isConnectedWithGameService.HasValue)
                {
                    // The default is the version manager's MobileVersion flag, so the first read
                    // yields true exactly when MobileVersion is true.
                    _isConnectedWithGameService = _storageManager.GetBooleanOrSetDefault(IsConnectedWithGameServiceKey, _versionManager.MobileVersion);
                }

                return _isConnectedWithGameService.GetValueOrDefault();
            }
            set
            {
                _isConnectedWithGameService = value;
                // No change event is raised for this or the later options; listeners must read the
                // property again.
                _storageManager.SetStorageValue(IsConnectedWithGameServiceKey, value);
            }
        }

        public bool IsConnectedWithFacebook
        {
            get
            {
                if (!_isConnectedWithFacebook.HasValue)
                {
                    // Defaults to false until a setter stores true.
                    _isConnectedWithFacebook = _storageManager.GetBooleanOrSetDefault(IsConnectedWithFacebookKey, false);
                }

                return _isConnectedWithFacebook.GetValueOrDefault();
            }
            set
            {
                _isConnectedWithFacebook = value;
                _storageManager.SetStorageValue(IsConnectedWithFacebookKey, value);
            }
        }

        public bool IsNotification
        {
            get
            {
                if (!_isNotification.HasValue)
                {
                    // Defaults to false, so notifications stay off until enabled.
                    _isNotification = _storageManager.GetBooleanOrSetDefault(IsNotificationKey, false);
                }

                return _isNotification.GetValueOrDefault();
            }
            set
            {
                _isNotification = value;
                _storageManager.SetStorageValue(IsNotificationKey, value);
            }
        }

        public bool IsAdsRemoved
        {
            get
            {
                if (!_isAdsRemoved.HasValue)
                {
                    // Defaults to false until a setter stores true.
                    _isAdsRemoved = _storageManager.GetBooleanOrSetDefault(IsAdsRemovedKey, false);
                }

                return _isAdsRemoved.GetValueOrDefault();
            }
            set
            {
                _isAdsRemoved = value;
                _storageManager.SetStorageValue(IsAdsRemovedKey, value);
            }
        }

        public string Language
        {
            get
            {
                if (_language == null)
                {
                    // Null is the default, so callers must handle a missing language.
                    _language = _storageManager.GetStringOrSetDefault(LanguageKey, null);
                }

                return _language;
            }
            set
            {
                _language = value;
                _storageManager.SetStorageValue(LanguageKey, value);
            }
        }

        /// <summary>
        /// Returns true when the window should be shown; a type never stored defaults to true, and
        /// the result is cached, so storage is read once per type.
        /// </summary>
        public bool IsModalWindowToShow(ModalWindowDontShowAgainType modalWindowType)
        {
            if (_modalWindowVisibility.ContainsKey(modalWindowType))
            {
                return _modalWindowVisibility[modalWindowType];
            }

            // Key is the prefix plus the window type's enum name.
            bool value = _storageManager.GetBooleanOrSetDefault(ModalWindowVisibilityKey + modalWindowType, true);
            _modalWindowVisibility.Add(modalWindowType, value);
            return value;
        }

        /// <summary>
        /// Pass false to suppress the window; the value is cached and stored, and no event is
        /// raised.
        /// </summary>
        public void SetModalWindowShow(ModalWindowDontShowAgainType modalWindowType, bool value)
        {
            if (_modalWindowVisibility.ContainsKey(modalWindowType))
            {
                _modalWindowVisibility[modalWindowType] = value;
            }
            else
            {
                _modalWindowVisibility.Add(modalWindowType, value);
            }

            _storageManager.SetStorageValue(ModalWindowVisibilityKey + modalWindowType, value);
        }
    }
}

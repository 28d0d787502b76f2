/*
 * Player options exposed as settable properties (music, sound, notifications, ads, language,
 * game-service and Facebook connection) plus per-window don't-show-again choices.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface IOptionsManager
    {
        /// <summary>
        /// Only music and sound raise change events, each carrying the new bool; the other options
        /// have none.
        /// </summary>
        event EventHandler<EventArgs<bool>> OnIsMusicChanged;
        event EventHandler<EventArgs<bool>> OnIsSoundChanged;
        bool IsMusic { get; set; }
        bool IsSound { get; set; }
        bool IsConnectedWithGameService { get; set; }
        bool IsConnectedWithFacebook { get; set; }
        bool IsNotification { get; set; }
        bool IsAdsRemoved { get; set; }
        string Language { get; set; }
        /// <summary>
        /// Window choices are read and written per ModalWindowDontShowAgainType rather than as
        /// properties, so a new window type needs no new member.
        /// </summary>
        bool IsModalWindowToShow(ModalWindowDontShowAgainType modalWindowType);
        void SetModalWindowShow(ModalWindowDontShowAgainType modalWindowType, bool value);
    }
}

/*
 * Relays the current GameManager's store and life-timer changes to HUD listeners, and reads
 * balances from that manager on demand. The private constructor subscribes to four store events
 * and one life event, and each handler re-raises the new value through EventRaiser as a HUD event.
 * Instance builds a new object whenever GameManager.Instance differs from the captured manager,
 * and the new object starts with no listeners, so HUD parts must subscribe again after the manager
 * changes.
 */
using System;
using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.UI.Hud
{
    /// <summary>
    /// The HUD's view of the wallet: balances read from the store and the life timer, with change
    /// events that carry the new value.
    /// </summary>
    public class HudData
    {
        /// <summary>
        /// Replaced rather than reused when the game manager changes; see Instance.
        /// </summary>
        private static HudData _instance;

        /// <summary>
        /// The manager captured at construction; Instance compares it with the current one to tell
        /// whether this object is stale.
        /// </summary>
        private readonly GameManager _game;

        private HudData()
        {
            // Set before subscribing, because the Game property used on the next lines reads this
            // field.
            _game = GameManager.Instance;
            Game.Store.OnCoinsChanged += Store_OnCoinsChanged;
            Game.Store.OnGemsChanged += Store_OnGemsChanged;
            Game.Store.OnLivesChanged += Store_OnLivesChanged;
            Game.Store.OnExperienceChanged += Store_OnExperienceChanged;
            Game.Life.OnRegenerationLifeTimeChanged += Life_OnRegenerationLifeTimeChanged;
        }

        /// <summary>
        /// Created on first use, and again when GameManager.Instance has been replaced, so it always
        /// follows the store of the current GameManager.
        /// </summary>
        public static HudData Instance
        {
            get
            {
                if (_instance == null || _instance._game != GameManager.Instance)
                {
                    _instance = new HudData();
                }

                return _instance;
            }
        }

        public event EventHandler<EventArgs<int>> CoinBalanceChanged;
        public event EventHandler<EventArgs<int>> GemBalanceChanged;
        public event EventHandler<EventArgs<int>> LifeBalanceChanged;
        public event EventHandler<EventArgs<Experience>> ExperienceChanged;
        public event EventHandler<EventArgs<DateTime?>> LifeRegenerationTimeChanged;

        /// <summary>
        /// These getters read the store at each access and cache nothing, so they give the current
        /// balance even before any change event has arrived.
        /// </summary>
        public int CoinBalance { get { return Game.Store.GetCoinsBalance(); } }
        public int GemBalance { get { return Game.Store.GetGemsBalance(); } }
        public int LifeBalance { get { return Game.Store.GetLivesBalance(); } }
        public Experience Experience { get { return Game.Store.GetExperience(); } }
        public DateTime? LifeRegenerationTime { get { return Game.Life.GetLifeRegenerationTime(); } }

        private GameManager Game { get { return _game; } }

        private void Store_OnCoinsChanged(object sender, CurrencyChangedEventArgs<int> e)
        {
            // Only the new balance is passed on; the rest of the store's event args is dropped.
            EventRaiser.Instance.RaiseEvent(CoinBalanceChanged, new EventArgs<int>(e.Balance));
        }

        private void Store_OnGemsChanged(object sender, CurrencyChangedEventArgs<int> e)
        {
            EventRaiser.Instance.RaiseEvent(GemBalanceChanged, new EventArgs<int>(e.Balance));
        }

        private void Store_OnLivesChanged(object sender, CurrencyChangedEventArgs<int> e)
        {
            EventRaiser.Instance.RaiseEvent(LifeBalanceChanged, new EventArgs<int>(e.Balance));
        }

        private void Store_OnExperienceChanged(object sender, CurrencyChangedEventArgs<Experience> e)
        {
            EventRaiser.Instance.RaiseEvent(ExperienceChanged, new EventArgs<Experience>(e.Balance));
        }

        private void Life_OnRegenerationLifeTimeChanged(object sender, EventArgs<DateTime?> e)
        {
            EventRaiser.Instance.RaiseEvent(LifeRegenerationTimeChanged, new EventArgs<DateTime?>(e.Data));
        }
    }
}

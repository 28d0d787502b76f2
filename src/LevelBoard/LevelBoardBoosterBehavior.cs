/*
 * Shows stock counts and selection state for the ghost, double energy and double coins boosters,
 * and records chosen boosters in BoardSelectedBoosterManager. Initialize reads the current counts,
 * and the BoosterCountChange subscription made in Start keeps them up to date. Tapping a booster
 * with stock toggles its selected icon and its manager entry together; with no stock, the tap
 * opens the buy popup. With selectAndDisableBoosters, boosters already in the manager are shown as
 * selected and locked. Each selected icon's activeInHierarchy serves as the selection state read
 * by ChangeSelection and the Buy methods.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.LevelBoard
{
    public class LevelBoardBoosterBehavior : MonoBehaviour
    {
        public Text GhostBustCount;
        public Text EnergyBoostCount;
        public Text CoinsBoostCount;
        public GameObject GhostBoostSelected;
        public GameObject EnergyBoostSelected;
        public GameObject CoinsBoostSelected;

        private IUiObject _parent;

        /// <summary>
        /// Counts cached at the last read; the Select methods use them to decide between toggling
        /// and buying.
        /// </summary>
        private int _ghostCount;
        private int _coinsCount;
        private int _energyCount;
        
        /// <summary>
        /// Set only by Initialize for boosters already selected; once true, selecting that booster
        /// does nothing for the rest of this object's life.
        /// </summary>
        private bool _disableGhostSelction;
        private bool _disableEnergySelction;
        private bool _disableCoinsSelction;

        /// <summary>
        /// For example, 3 is shown as "x3".
        /// </summary>
        private const string CountTemplate = "x{0}";

        private UiManager Ui
        {
            get { return UiManager.Instance; }
        }

        private GameManager Game
        {
            get { return GameManager.Instance; }
        }

        void Start ()
        {
            Game.LevelBooster.BoosterCountChange += OnBoosterCountChange;
        }

        void OnDestroy()
        {
            Game.LevelBooster.BoosterCountChange -= OnBoosterCountChange;
        }

        /// <summary>
        /// Clears the manager's selection and hides all three icons; the disable flags keep their
        /// values.
        /// </summary>
        public void Clear()
        {
            BoardSelectedBoosterManager.Instance.Clear();

            GhostBoostSelected.SetActive(false);
            EnergyBoostSelected.SetActive(false);
            CoinsBoostSelected.SetActive(false);
        }

        public void Initialize(IUiObject parent, bool selectAndDisableBoosters = false)
        {
            _parent = parent;

            SetGhostCount();
            SetCoinsCount();
            SetEnergyCount();

            // Counts are read first; restoring only turns icons on and sets locks, and icons of
            // boosters not in the manager are left as they were.
            if (selectAndDisableBoosters)
            {
                foreach (var selectedBooster in BoardSelectedBoosterManager.Instance.SelectedBoosters)
                {
                    switch (selectedBooster)
                    {
                        case BoosterTypes.Ghost:
                            GhostBoostSelected.SetActive(true);
                            _disableGhostSelction = true;
                            break;
                        case BoosterTypes.DoubleEnergy:
                            EnergyBoostSelected.SetActive(true);
                            _disableEnergySelction = true;
                            break;
                        case BoosterTypes.DoubleCoins:
                            CoinsBoostSelected.SetActive(true);
                            _disableCoinsSelction = true;
                            break;
                    }
                }
            }
        }

        private void SetGhostCount()
        {
            _ghostCount = Game.LevelBooster.GetGhostCount();
            SetBoostCount(GhostBustCount, _ghostCount);
        }

        private void SetCoinsCount()
        {
            _coinsCount = Game.LevelBooster.GetDoubleCoinsCount();
            SetBoostCount(CoinsBoostCount, _coinsCount);
        }

        private void SetEnergyCount()
        {
            _energyCount = Game.LevelBooster.GetDoubleEnergyCount();
            SetBoostCount(EnergyBoostCount, _energyCount);
        }

        private void OnBoosterCountChange(object sender, EventArgs<BoosterTypes> e)
        {
            // Refreshes only the count named in the event; any other booster type is ignored.
            switch (e.Data)
            {
                case BoosterTypes.Ghost:
                    SetGhostCount();
                    break;
                case BoosterTypes.DoubleEnergy:
                    SetEnergyCount();
                    break;
                case BoosterTypes.DoubleCoins:
                    SetCoinsCount();
                    break;
            }
        }

        private void SetBoostCount(Text text, int value)
        {
            // Zero shows as "0" with no x; any other value, negative included, goes through the
            // template.
            if (value != 0)
                text.text = string.Format(CountTemplate, value);
            else 
                text.text = "0";
        }

        #region ButtonActions

        public void BuyGhostBust()
        {
            // SetActive on the icon is the selection state: the callback is SelectGhostBust only
            // while the icon is inactive and null otherwise, so the popup cannot be handed a
            // deselect.
            Ui.ShowBuyBoosterPopup(_parent, BoosterTypes.Ghost, !GhostBoostSelected.activeInHierarchy ? SelectGhostBust : (UnityEngine.Events.UnityAction)null);
        }

        public void BuyDoubleEnergyBoost()
        {
            Ui.ShowBuyBoosterPopup(_parent, BoosterTypes.DoubleEnergy, !EnergyBoostSelected.activeInHierarchy ? SelectDoubleEnergyBoost : (UnityEngine.Events.UnityAction)null);
        }

        public void BuyDoubleCoinsBoost()
        {
            Ui.ShowBuyBoosterPopup(_parent, BoosterTypes.DoubleCoins, !CoinsBoostSelected.activeInHierarchy ? SelectDoubleCoinsBoost : (UnityEngine.Events.UnityAction)null);
        }

        public void SelectGhostBust()
        {
            if (_disableGhostSelction)
                return;

            // Stock is checked against the cached count; with none, the tap becomes a buy request
            // instead of a selection.
            if (_ghostCount > 0)
            {
                ChangeSelection(GhostBoostSelected, BoosterTypes.Ghost);
            }
            else
            {
                BuyGhostBust();
            }
        }

        public void SelectDoubleEnergyBoost()
        {
            if (_disableEnergySelction)
                return;

            if (_energyCount > 0)
            {
                ChangeSelection(EnergyBoostSelected, BoosterTypes.DoubleEnergy);
            }
            else
            {
                BuyDoubleEnergyBoost();
            }
        }

        public void SelectDoubleCoinsBoost()
        {
            if (_disableCoinsSelction)
                return;

            if (_coinsCount > 0)
            {
                ChangeSelection(CoinsBoostSelected, BoosterTypes.DoubleCoins);
            }
            else
            {
                BuyDoubleCoinsBoost();
            }
        }

        /// <summary>
        /// Uses the icon's activeInHierarchy as the current state, so showing or hiding the icon
        /// and adding or removing the manager entry always happen together.
        /// </summary>
        private void ChangeSelection(GameObject selectedIcon, BoosterTypes type)
        {
            if (selectedIcon.activeInHierarchy)
            {
                selectedIcon.SetActive(false);
                BoardSelectedBoosterManager.Instance.RemoveBooster(type);
            }
            else
            {
                selectedIcon.SetActive(true);
                BoardSelectedBoosterManager.Instance.AddBooster(type);
            }
        }
        
        #endregion
    }
}

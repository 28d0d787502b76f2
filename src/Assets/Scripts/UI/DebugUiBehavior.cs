/*
 * Debug panel whose public methods serve as button hooks. Each one gives or takes a fixed amount
 * of experience, coins, gems or lives through GameManager's store, tagged with an Unknown resource
 * type and the source "debug", or resets the upgrade inventory. The panel starts hidden, and
 * ShowOrHide toggles whether it is shown.
 */
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class DebugUiBehavior : MonoBehaviour
    {
        private bool _isActive = false;

        /// <summary>
        /// _isActive starts false, so the panel hides itself on its first frame.
        /// </summary>
        public void Start()
        {
            gameObject.SetActive(_isActive);
        }

        public void AddExperience()
        {
            GameManager.Instance.Store.GiveExperience(100, ResourceItemType.Unknown, "debug");
        }

        public void AddCoins()
        {
            GameManager.Instance.Store.GiveCoins(10000, ResourceItemType.Unknown, "debug");
        }

        public void AddGems()
        {
            GameManager.Instance.Store.GiveGems(1, ResourceItemType.Unknown, "debug");
        }

        public void AddLifes()
        {
            GameManager.Instance.Store.GiveLives(1, ResourceItemType.Unknown, "debug");
        }

        public void RemoveLifes()
        {
            GameManager.Instance.Store.TakeLives(1, ResourceItemType.Unknown, "debug");
        }

        public void RemoveGems()
        {
            GameManager.Instance.Store.TakeGems(1, ResourceItemType.Unknown, "debug");
        }

        public void RemoveCoins()
        {
            GameManager.Instance.Store.TakeCoins(10000, ResourceItemType.Unknown, "debug");
        }

        public void LikeFanpage()
        {
        }

        /// <summary>
        /// Flips the stored flag and applies it, so the flag always matches the shown state.
        /// </summary>
        public void ShowOrHide()
        {
            _isActive = !_isActive;
            gameObject.SetActive(_isActive);
        }

        public void ResetUpgradeStorage()
        {
            GameManager.Instance.Inventory.ResetUpgradeObject();
        }
    }
}

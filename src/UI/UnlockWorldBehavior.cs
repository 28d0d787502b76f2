/*
 * Manages the lock overlay for one world, set by worldNumber. It hides itself if the world is
 * already unlocked, and otherwise shows star progress and an unlock price in coins in premium mode
 * or gems otherwise. Unlock controls show only for worlds at most one past the current level's
 * world. UnlockWorld charges the same currency and, if payment succeeds, unlocks the world and
 * hides the overlay.
 */
namespace Passage.Assets.Scripts.UI
{
	using GameManagment;
	using GameManagment.Model;
	using UnityEngine;
	using UnityEngine.UI;

	public class UnlockWorldBehavior : MonoBehaviour
	{
		public Text result;
		public Text orText;
		public Button unlockButton;
        public Image unlockPriceType;
        public Image starImage;
        public Text unlockPriceText;
		public Sprite unlockCoinsPriceType;
		public Sprite unlockGemsPriceType;

        public int worldNumber;

		private IWorld _world;

		GameManager Game
		{
			get { return GameManager.Instance; }
		}

		public void Start()
		{
			var currentLevel = Game.Level.GetCurrentLevel();
			_world = Game.Level.GetWorld(Game.Level.GetWorldIdByNumber(worldNumber));

			if (_world.IsUnlocked)
			{
				gameObject.SetActive(false);
				return;
			}

			var currentLevelStars = Game.Level.GetCurrentLevelStars();
			// worldNumber starts at 1 while the config arrays start at 0, so world 1 reads index
			// 0.
			var unlockStars = Game.Config.WorldUnlockStarsRequired[worldNumber - 1];
			var unlockPrice = Game.Config.WorldUnlockCost[worldNumber - 1];
			var premiumMode = Game.Version.PremiumMode;


			result.text = string.Format("{0}/{1}", currentLevelStars, unlockStars);
			unlockPriceText.text = unlockPrice.ToString();

			if (premiumMode)
			{
				unlockPriceType.sprite = unlockCoinsPriceType;
			}
			else
			{
				unlockPriceType.sprite = unlockGemsPriceType;
			}
			
			unlockPriceType.SetNativeSize();

			// With the current level in world 2, worlds 2 and 3 show the button and star progress,
			// while world 4 shows only its price.
			var visible = worldNumber <= currentLevel.WorldNumber + 1;
			unlockButton.gameObject.SetActive(visible);
			orText.gameObject.SetActive(visible);
			result.gameObject.SetActive(visible);
			starImage.gameObject.SetActive(visible);
		}

		public void UnlockWorld()
		{
			var premiumMode = Game.Version.PremiumMode;
			var unlockPrice = Game.Config.WorldUnlockCost[_world.Number - 1];
			// The currency here matches the icon chosen in Start, so the player pays in what is
			// displayed.
			var taken = premiumMode
				? Game.StoreTaker.TakeCoinsIfPossible(unlockPrice, null, ResourceItemType.Level, "unlockWorld")
				: Game.StoreTaker.TakeGemsIfPossible(unlockPrice, null, ResourceItemType.Level, "unlockWorld");
			if (taken)
			{
				Game.Level.UnlockWorld(_world.Id);
				gameObject.SetActive(false);
			}
		}
	}
}

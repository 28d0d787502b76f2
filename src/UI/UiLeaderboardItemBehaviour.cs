/*
 * Fills one leaderboard row with the player's trimmed name, a highlighted background for the
 * viewer's own row, attack and defense scores, a medal for the top three ranks, the experience
 * level and the look of the player figure. Initialize does all of this in one pass. The score for
 * the chosen category comes from the item itself, and the other category's score is read from the
 * player's summary data when that data exists. ShowPlayerCustomization and HidePlayerCustomization
 * only toggle the player figure, so the list can hide the figures of rows that are out of view.
 */
using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Server;
using Passage.Assets.Scripts.GameManagment.Server.Leaderboards;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Players;
using Passage.Assets.Scripts.PlayerCustomization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
	public class UiLeaderboardItemBehaviour: MonoBehaviour
	{
        /// <summary>
        /// Selected and unselected scales are equal for both the icon and the text, so only the
        /// icon alpha sets the two categories apart.
        /// </summary>
        private const float SelectedCategoryScoreIconScale = 0.65f;
        private const float UnselectedCategoryScoreIconScale = 0.65f;
        private const float SelectedCategoryScoreTextScale = 1f;
        private const float UnselectedCategoryScoreTextScale = 1f;
        private const float SelectedCategoryScoreIconAlpha = 1f;
        private const float UnselectedCategoryScoreIconAlpha = 0.25f;

        public Image BadgeImage;
        public Text BadgeText;
        public Text PlayerNameText;
        public Image PlayerNameBackground;
        public Text PlayerExpLevelText;
        public Text AttackScoreText;
        public Text DefenseScoreText;
        public Image AttackScoreIcon;
        public Image DefenseScoreIcon;
        public PlayerBoardObjectCustomLookBehavior Customization;
        public GameObject Player;
        
		public Sprite goldBadge;
		public Sprite silverBadge;
		public Sprite bronzeBadge;

		public Sprite yourPlayerNameBg;
		public Sprite otherPlayerNameBg;

		private const int MaxTextWidth = 374;
		
        public void Initialize(LeaderboardCategory leaderboardCategory, LeaderboardRotation leaderboardRotation, LeaderboardItem leaderboardItem, bool yourResult)
        {
        	TrimTextByPixels.SetText(PlayerNameText, leaderboardItem.Name, MaxTextWidth);
        	
        	if (yourResult)
        	{
        		PlayerNameBackground.sprite = yourPlayerNameBg;
        		// Only the viewer's own row recolors the name; other rows keep the prefab's text
        		// color.
        		PlayerNameText.color = Color.white;
        	}
        	else
        	{
        		PlayerNameBackground.sprite = otherPlayerNameBg;
        	}

            int attackScore = 0;
            int defenceScore = 0;
            float attackScoreIconScale = 0f;
            float defenseScoreIconScale = 0f;
            float attackScoreTextScale = 0f;
            float defenseScoreTextScale = 0f;
            float attackScoreIconAlpha = 0f;
            float defenseScoreIconAlpha = 0f;

            // A category other than Attack or Defense leaves both scores at zero and every scale
            // and alpha at zero, which shrinks the icons and text to nothing.
            switch (leaderboardCategory)
            {
                case LeaderboardCategory.Attack:
                    attackScore = leaderboardItem.Score;

                    if (leaderboardItem.SummaryFriendData != null && leaderboardItem.SummaryFriendData.LeaderboardsScores != null)
                    {
                        // LeaderboardsScores is indexed first by category slot, with 1 for
                        // defense, and then by the rotation's integer value. A missing summary
                        // leaves the other score at 0.
                        defenceScore = leaderboardItem.SummaryFriendData.LeaderboardsScores[1][(int) leaderboardRotation];
                    }

                    attackScoreIconScale = SelectedCategoryScoreIconScale;
                    attackScoreTextScale = SelectedCategoryScoreTextScale;
                    attackScoreIconAlpha = SelectedCategoryScoreIconAlpha;
                    defenseScoreIconScale = UnselectedCategoryScoreIconScale;
                    defenseScoreTextScale = UnselectedCategoryScoreTextScale;
                    defenseScoreIconAlpha = UnselectedCategoryScoreIconAlpha;
                    break;
                case LeaderboardCategory.Defense:
                    if (leaderboardItem.SummaryFriendData != null && leaderboardItem.SummaryFriendData.LeaderboardsScores != null)
                    {
                        // Slot 0 holds the attack scores, read the same way as the defense slot in
                        // the Attack case.
                        attackScore = leaderboardItem.SummaryFriendData.LeaderboardsScores[0][(int) leaderboardRotation];
                    }

                    defenceScore = leaderboardItem.Score;
                    attackScoreIconScale = SelectedCategoryScoreIconScale;
                    attackScoreTextScale = SelectedCategoryScoreTextScale;
                    attackScoreIconAlpha = UnselectedCategoryScoreIconAlpha;
                    defenseScoreIconScale = SelectedCategoryScoreIconScale;
                    defenseScoreTextScale = UnselectedCategoryScoreTextScale;
                    defenseScoreIconAlpha = SelectedCategoryScoreIconAlpha;
                    break;
            }

            // The n0 format adds group separators and drops decimals, so 12345 becomes 12,345 in
            // an English culture.
            AttackScoreText.text = attackScore.ToString("n0");
            DefenseScoreText.text = defenceScore.ToString("n0");
            AttackScoreIcon.transform.localScale = new Vector3(attackScoreIconScale, attackScoreIconScale, 1f);
            AttackScoreIcon.color = new Color(1f, 1f, 1f, attackScoreIconAlpha);
            AttackScoreText.transform.localScale = new Vector3(attackScoreTextScale, attackScoreTextScale, 1f);
            DefenseScoreIcon.transform.localScale = new Vector3(defenseScoreIconScale, defenseScoreIconScale, 1f);
            DefenseScoreIcon.color = new Color(1f, 1f, 1f, defenseScoreIconAlpha);
            DefenseScoreText.transform.localScale = new Vector3(defenseScoreTextScale, defenseScoreTextScale, 1f);

            InitializeBadge(leaderboardItem.Rank);
            InitializeExperience(leaderboardItem.SummaryFriendData);
            InitializeCustomization(leaderboardItem.SummaryFriendData);
        }
        
        public void ShowPlayerCustomization()
        {
            Player.SetActive(true);
        }
        
        public void HidePlayerCustomization()
        {
            Player.SetActive(false);
        }

        private void InitializeBadge(int rank)
        {
            // Ranks above 3 hide the medal image but still get a text rank, so rank 7 shows only
            // the text "7.".
            BadgeImage.gameObject.SetActive(rank <= 3);

            if (rank == 1)
            {
            	BadgeImage.sprite = goldBadge;
            }
            else if (rank == 2)
            {
            	BadgeImage.sprite = silverBadge;
            }
            else if (rank == 3)
            {
            	BadgeImage.sprite = bronzeBadge;
            }
			
            BadgeImage.SetNativeSize();
			
			BadgeText.text = rank + ".";
        }

        private void InitializeExperience(PlayerSummaryData summary)
        {
	        if (summary != null)
	        {
	            // Shows the bare level number. Without summary data the field is blanked rather
	            // than left with a previous value.
	            PlayerExpLevelText.text = string.Format("{0}", summary.ExperienceLevel);
	        }
	        else
	        {
	            PlayerExpLevelText.text = string.Empty;
	        }
        }

        private void InitializeCustomization(PlayerSummaryData summary)
        {
            // Falls back to the shop's default look when the summary or its customization list is
            // missing, so every row still gets a figure.
            var customization = summary != null && summary.Customization != null
                ? summary.Customization
                : GameManager.Instance.PlayerCustomizationShop.DefaultPlayerCustomizationSettings.ToArray();

            var item = new Dictionary<PlayerCustomizationElementType, string>();

            foreach (var playerCustomizationItem in customization)
            {
                // Dictionary.Add throws on a repeated element type, so the list must hold at most
                // one entry per type.
                item.Add(playerCustomizationItem.Type, playerCustomizationItem.Name);
            }

            Customization.SetSettings(item);
        }
	}
}

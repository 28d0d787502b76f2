/*
 * Shows the player's maze defense statistics and a letter rank derived from the share of attacks
 * that failed against the maze. Start computes the share once and fills the texts, the fill image,
 * the rank sprite and the rank letters. It also subscribes to language changes, so later only the
 * localized texts are rebuilt. The rank table maps each 12.5-point band of the failed share to a
 * letter, a plus or minus sign and a sprite index.
 */
using System;
using Foundation;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiMazeRankInfoBehavior : MonoBehaviour
    {
        public Text Attacks;
        public Text Failed;
        public Text Successful;
        public Text LostPrincesses;
        public Text LostCoins;
        public Text AvgDeaths;
        public Image FailedImage;
        public Image RankColor;
        public Text Rank;
        public Sprite[] RankSprites;

        private GameManager Game { get { return GameManager.Instance; } }
        
        private void Start()
        {

            // FailedPercent returns a fraction from 0 to 1, so it is scaled to 0 to 100 to match
            // the bands in RankSteps.
            var steps = new RankSteps(FailedPercent() * 100);
            SetTexts();

            // Each assignment sits in its own try block that logs the stack trace, so one failing
            // step does not stop the later ones.
            try
            {
                FailedImage.fillAmount = FailedPercent();
            }
            catch (Exception e)
            {
                Debug.LogError("MazeRankInfo: FailedImage error " + e.StackTrace);
            }
            
            Sprite sprite = null;

            try
            {
                sprite = RankSprites[steps.SpriteIndex];
            }
            catch (Exception e)
            {
                Debug.LogError("MazeRankInfo: RankSprites error " + e.StackTrace);
            }

            try
            {
                RankColor.sprite = sprite;

            }
            catch (Exception e)
            {
                Debug.LogError("MazeRankInfo: RankColor error " + e.StackTrace);
            }

            try
            {
                Rank.text = steps.Rank;
            }
            catch (Exception e)
            {
                Debug.LogError("MazeRankInfo: Rank error " + e.StackTrace);
            }

            try
            {
                // Removing before adding ensures the handler is registered at most once for this
                // object.
                LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
                LocalizationService.OnLanguageChanged += LocalizationService_OnLanguageChanged;
            }
            catch (Exception e)
            {
                Debug.LogError("MazeRankInfo: LocalizationService error " + e.StackTrace);
            }
        }

        /// <summary>
        /// Only the localized texts are refreshed; the rank letters and images are not rebuilt.
        /// </summary>
        private void LocalizationService_OnLanguageChanged(LocalizationService obj)
        {
            SetTexts();
        }

        private void OnDestroy()
        {
            LocalizationService.OnLanguageChanged -= LocalizationService_OnLanguageChanged;
        }

        public void EditMaze()
        {
            Game.Navigation.LoadEditor();
        }
        
        private void SetTexts()
        {
            // For 1 failed attack out of 3, the share is 33.33, shown as 33 failed and 67
            // successful, so the two percentages always add up to 100.
            var failedPercent = Mathf.RoundToInt(FailedPercent() * 100);

            Attacks.text = string.Format(Texts.UI_MazeDefense_Attacks, Game.DefenseStatistics.TotalAttacks);
            Failed.text = string.Format(Texts.UI_MazeDefense_Failed, Game.DefenseStatistics.FailedAttacks, failedPercent);
            Successful.text = string.Format(Texts.UI_MazeDefense_Successful, Game.DefenseStatistics.SuccessfulAttacks, 100 - failedPercent);
            LostPrincesses.text = string.Format(Texts.UI_MazeDefense_LostPrincesses, Game.DefenseStatistics.LostPrincesses);
            LostCoins.text = string.Format(Texts.UI_MazeDefense_LostCoins, Game.DefenseStatistics.LostCoins);
            AvgDeaths.text = string.Format(Texts.UI_MazeDefense_AvgDeaths, Game.DefenseStatistics.AvgLostLivesPerAttack);
        }

        private float FailedPercent()
        {
            // With zero total attacks there is nothing to divide, so the share is zero.
            if (Game.DefenseStatistics.TotalAttacks == 0)
                return 0f;
            return (float) Game.DefenseStatistics.FailedAttacks / Game.DefenseStatistics.TotalAttacks;
        }

        private class RankSteps
        {
            private RankStep _currentStep = null;

            private RankStep[] Steps = new[]
            {
                new RankStep(0, 12.5f, 0, 'D', '-'),
                new RankStep(12.5f, 25f, 0, 'D', '+'),
                new RankStep(25f, 37.5f, 1, 'C', '-'),
                new RankStep(37.5f, 50f, 1, 'C', '+'),
                new RankStep(50f, 62.5f, 2, 'B', '-'),
                new RankStep(62.5f, 75f, 2, 'B', '+'),
                new RankStep(75f, 87.5f, 3, 'A', '-'),
                new RankStep(87.5f, 100f, 3, 'A', '+')
            };

            public RankSteps(float rank)
            {
                // Scans from the highest band down and takes the first one whose MinRank does not
                // exceed the value. So 33.33 lands in C- with sprite index 1, exactly 37.5 gives
                // C+, and 100 falls in A+.
                for (var i = Steps.Length - 1; i >= 0; i--)
                {
                    var step = Steps[i];
                    if (rank >= step.MinRank)
                    {
                        _currentStep = step;
                        break;
                    }
                }
            }

            public int SpriteIndex
            {
                get { return _currentStep.SpriteIndex; }
            }

            public string Rank
            {
                // Builds a two-character label such as B+ from the band's letter and sign.
                get { return new string(new[] {_currentStep.Letter, _currentStep.Sign}); }
            }

            private class RankStep
            {
                public float MinRank;
                public float MaxRank;
                public int SpriteIndex;
                public char Letter;
                public char Sign;

                public RankStep(float min, float max, int spriteIndex, char letter, char sign)
                {
                    MinRank = min;
                    MaxRank = max;
                    SpriteIndex = spriteIndex;
                    Letter = letter;
                    Sign = sign;
                }
            }
        }
    }
}

/*
 * Shows a level's star score by switching three star images on or off. Initialize replaces a
 * negative score with NoStars, stores it, and applies it through UpdateContent. UpdateContent can
 * also be called later on its own to change the display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.LevelBoard
{
    public class LevelBoardStarPanelBehaviour : MonoBehaviour
    {
        public Image Star1;
        public Image Star2;
        public Image Star3;

        private LevelBoardStars _levelBoardStars;

        public void Initialize(LevelBoardStars starScore, int spriteIndex)
        {
            // The enum is compared with zero, so any negative value falls back to the no-star
            // display.
            if(starScore < 0)
            {
                starScore = LevelBoardStars.NoStars;
            }

            _levelBoardStars = starScore;
            UpdateContent(_levelBoardStars);
        }

        public void UpdateContent(LevelBoardStars levelBoardStars)
        {
            // If any of the three images is unassigned, the call does nothing and the images keep
            // their previous visibility. A value that matches none of the four cases also changes
            // nothing.
            if (Star1 != null && Star2 != null && Star3 != null)
            {
                switch (levelBoardStars)
                {
                    case LevelBoardStars.NoStars:
                    {
                        Star1.gameObject.SetActive(false);
                        Star2.gameObject.SetActive(false);
                        Star3.gameObject.SetActive(false);
                        break;
                    }
                    // Stars fill from left to right: a score of n stars turns on the first n
                    // images and hides the rest.
                    case LevelBoardStars.OneStar:
                    {
                        Star1.gameObject.SetActive(true);
                        Star2.gameObject.SetActive(false);
                        Star3.gameObject.SetActive(false);
                            break;
                    }
                    case LevelBoardStars.TwoStars:
                    {
                            Star1.gameObject.SetActive(true);
                            Star2.gameObject.SetActive(true);
                            Star3.gameObject.SetActive(false);
                            break;
                    }
                    case LevelBoardStars.ThreeStars:
                    {
                        Star1.gameObject.SetActive(true);
                        Star2.gameObject.SetActive(true);
                        Star3.gameObject.SetActive(true);
                        break;
                    }
                }
            }           
        }
    }
}

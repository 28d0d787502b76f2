/*
 * Turns a finished level's statistics into a point score and a star rating, with every weight read
 * from the level parameter manager. CalculateScore adds coin, all-items, lives and move-time parts
 * and rounds the sum, then CalculateStars grades that sum against the author score.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;

namespace Passage.Assets.Scripts.GameManagment
{
    public class LevelPointManager : ILevelPointManager
    {
        private readonly ILevelParameterManager _levelParameterManager;

        public LevelPointManager(ILevelParameterManager levelParameterManager)
        {
            _levelParameterManager = levelParameterManager;
        }

        public LevelPointResult CalculateResult(LevelPointInput input)
        {
            return CalculateScore(input);
        }

        
        private LevelPointResult CalculateScore(LevelPointInput input)
        {
            // With no coins on the level the collection ratio counts as 100%, which also avoids
            // dividing by zero; for example, 3 of 4 coins gives 75% of MaxPointsForCollectedItems.
            var percentage = 100f;
            if (input.CoinsValue > 0)
            {
                percentage = (((float) input.CollectedCoinsValue / (float) input.CoinsValue)) * 100.0f;
            }

            var eaconomyPoints = Mathf.Round(percentage / 100.0f * _levelParameterManager.MaxPointsForCollectedItems);


            // печелене на бонус за събрани всички артефакти
            var itemPoints = input.CollectedCoinsValue == input.CoinsValue ? _levelParameterManager.PointsForAllCollectedItems : 0;

            // Време и брой необходими ходове
            var time = input.Time;
            // movePoints stays 0 and livePoints always gets the full lives points, so neither part
            // depends on the input.
            float movePoints = 0;

            float livePoints = 0;

            
                    livePoints = _levelParameterManager.MaxPointsForLifes + _levelParameterManager.PointsForLifes;
                
         


            var difficulityPoints = input.LevelSize + input.ActiveElementsCount * _levelParameterManager.DifficultyActiveElementFactor;

            // Difficulty is divided by a weighted sum of time and move count, so faster play with
            // fewer moves scores higher.
            var moveFactor =
                difficulityPoints * (1f/(_levelParameterManager.TimeFactor * time + _levelParameterManager.MoveFactor * input.MoveCount));

            moveFactor *= _levelParameterManager.MoveAndTimePointsFactor;

            float score = moveFactor + eaconomyPoints + itemPoints + movePoints + livePoints;

            // Math.Round on the sum widened to double uses banker's rounding, so 12.5 becomes 12.
            var allScore = Math.Round(score, 0);


            return new LevelPointResult((int)allScore, CalculateStars((int) allScore, input.AuthorScore));
        }
        

     
        /// <summary>
        /// Stars come from the score as a percent of the author score, checked from three stars
        /// down; anything below OneStarPercent gives 0.
        /// </summary>
        private int CalculateStars(int score, int authorScore)
        {
            var percentage = ((double)score / authorScore) * 100;
            if (percentage >= _levelParameterManager.ThreeStarPercent)
                return 3;
            if (percentage >= _levelParameterManager.TwoStarPercent)
                return 2;
            if (percentage >= _levelParameterManager.OneStarPercent)
                return 1;
            
            return 0;
        }


    }
}

/*
 * Holds one play session of a level: the saved level data, the scoring input built from it, fresh
 * statistics and an attempt counter. Subclasses supply their LevelType and failure handling.
 * LevelPoint and LevelStatistics stay null until StartLevel runs.
 */
using Passage.Assets.Scripts.GameManagment.Model;
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
	public abstract class BaseLevelInfo
	{
		public BaseLevelInfo(LevelComplexInfo levelComplex)
		{
			LevelComplex = levelComplex;
		}

		public LevelComplexInfo LevelComplex { get; private set; }

		public LevelPointInput LevelPoint { get; protected set; }

		public LevelStatisticsInfo LevelStatistics { get; private set; }

		public int NumberOfAttempts { get; private set; }

		public virtual void StartLevel()
		{
			LevelStatistics = new LevelStatisticsInfo();
			LevelPoint = InitializeLevelPointInput(LevelComplex);
			NumberOfAttempts = 1;
		}

		/// <summary>
		/// Resets the same state as StartLevel but increments the counter; after StartLevel and two
		/// restarts, NumberOfAttempts is 3.
		/// </summary>
		public virtual void RestartLevel()
		{
			LevelStatistics = new LevelStatisticsInfo();
			LevelPoint = InitializeLevelPointInput(LevelComplex);
			++NumberOfAttempts;
		}

		public abstract LevelType LevelType { get; }

		public abstract void FailLevel();

		/// <summary>
		/// Requires non-null AdditionalData and Statistics; StartTime stamps Unity's Time.time when
		/// the attempt begins.
		/// </summary>
		protected LevelPointInput InitializeLevelPointInput(LevelComplexInfo levelComplex)
		{
			return
				new LevelPointInput
				{
					LevelSize = levelComplex.AdditionalData.LevelSize,
					ActiveElementsCount = levelComplex.AdditionalData.ActiveElementsCount,
					AuthorScore = levelComplex.Statistics.Score,
					CoinsValue = levelComplex.AdditionalData.CoinsValue,
					StartTime = Time.time
				};
		}
	}
}

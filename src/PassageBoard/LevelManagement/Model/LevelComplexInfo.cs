/*
 * A serializable bundle for one saved level: its id, its definition, size and coin metadata, and
 * author statistics.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
	[Serializable]
	public class LevelAdditionalDataInfo
	{
		public LevelAdditionalDataInfo()
		{
		}

		public int LevelSize { get; set; }

		public int ActiveElementsCount { get; set; }

		public int CoinsValue { get; set; }
	}

	[Serializable]
	public class LevelComplexInfo
	{
		/// <summary>
		/// Creates every part so readers such as InitializeLevelPointInput meet no null sub-object;
		/// an object initializer can still replace any of them.
		/// </summary>
		public LevelComplexInfo()
		{
			Level = new LevelInfo();
			AdditionalData = new LevelAdditionalDataInfo();
			Statistics = new LevelStatisticsInfo();
		}

		public string LevelId { get; set; }

		public LevelInfo Level { get; set; }

		public LevelAdditionalDataInfo AdditionalData { get; set; }

		public LevelStatisticsInfo Statistics { get; set; }
	}
}

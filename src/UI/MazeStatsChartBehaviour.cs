/*
 * Shows the share of failed attacks on the player's defenses as a percentage and a chart fill, and
 * hides the content when there are no attacks.
 */
using Passage.Assets.Scripts.GameManagment;
using UnityEngine;
using UnityEngine.UI;
using UE = UnityEngine;

namespace Passage.Assets.Scripts.UI
{
	public class MazeStatsChartBehaviour : MonoBehaviour
	{
		public UE.GameObject Content;
		public Text PercentValue;
		public Image GreenChart;

		private GameManager Game
		{
			get { return GameManager.Instance; }
		}

		private void Start()
		{
			bool hasDefenses = Game.DefenseStatistics.TotalAttacks > 0;
			Content.SetActive(hasDefenses);

			if (!hasDefenses) return;

			// Cast to float before dividing; e.g. 3 failed of 4 gives 0.75, text 75 and fill 0.75.
			float resultF = (float) Game.DefenseStatistics.FailedAttacks/
			                Game.DefenseStatistics.TotalAttacks;

			PercentValue.text = Mathf.RoundToInt(resultF*100).ToString();
			GreenChart.fillAmount = resultF;
		}
	}
}

/*
 * A modal that shows a finished level's score and stars from a LevelResult, filled through the
 * UiBehaviour base. GoToHome returns to the level board.
 */
using Passage.Assets.Scripts.UI.Base;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI.LevelCompleted
{
	public class LevelCompletedUiBehaviour : UiBehaviour<LevelResult>
	{
		public Text stars;
		public Text score;

		public void GoToHome()
		{
			Game.Navigation.LoadLevelBoard(this);
		}
		#region implemented abstract members of UiBehaviour

		public override UiObjectType ObjectType
		{
			get
			{
				return UiObjectType.Modal;
			}
		}

		protected override void FillContent(LevelResult content)
		{
			// Invariant culture keeps the numbers independent of the device locale.
			score.text = content.Score.ToString(CultureInfo.InvariantCulture);
			stars.text = content.Stars.ToString(CultureInfo.InvariantCulture);
		}

		#endregion
	}
}

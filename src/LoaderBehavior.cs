/*
 * Shows loading progress by setting a text label and an image fill amount, which Unity expects to
 * be between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Passage.Assets.Scripts
{
	public class LoaderBehavior : MonoBehaviour
	{
		public Text text;
		public Image progressBar;
		private float _targetProgress;
	
		public void SetProgress(float progress, string txt)
		{
			text.text = txt;
			progressBar.fillAmount = progress;
		}
	}
}

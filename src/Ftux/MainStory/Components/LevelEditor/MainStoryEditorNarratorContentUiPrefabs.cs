using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelEditor
{
	/// <summary>
	/// Instances of narrator content over MainStoryProgress to support narration.
	/// </summary>
	[System.Serializable]
	public class MainStoryEditorNarratorContentUiPrefabs
	{
		/// <summary>
		/// Each prefab is instantiated once in the pointer controller's Awake; an unassigned slot
		/// is passed unchanged to ContentFactory.
		/// </summary>
		public GameObject GiveMoneyForEditor;
		public GameObject BuildFloorAndWalls;
		public GameObject BuildSpikes;
		public GameObject FinishAndSave;
		public GameObject DoubleApproval;
	}
}

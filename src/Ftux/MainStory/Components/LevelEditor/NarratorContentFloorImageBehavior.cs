/*
 * Fills the attached Image with a floor sprite cut from the material's main texture each time the
 * component is enabled, in edit mode as well as in play.
 */
using UnityEngine;
using UnityEngine.UI;

using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;
using Passage.Assets.Scripts.CommonLogic;

namespace Passage.Assets.Scripts.Ftux.MainStory.Components.LevelEditor
{
	/// <summary>
	/// Inits image with some scaled Floor sprite.
	/// </summary>
	[RequireComponent(typeof(Image))]
	[ExecuteInEditMode]
	public class NarratorContentFloorImageBehavior : MonoBehaviour
	{
		public Image Image;
		public Material Material;
		public FieldBoardObjectSurfaceType SurfaceType;

		private void OnEnable()
		{
			// The cast needs the main texture to be a Texture2D; another texture type throws.
			Image.sprite = SpriteHelper.GetFloorSpriteFromTexture((Texture2D)Material.mainTexture, FieldBoardObjectSurfaceType.StandardYellow, Int32Vector2.Zero);
		}
	}
}

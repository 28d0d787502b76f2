/*
 * Swaps a placeholder's content: old children are hidden and detached, then a null content hides
 * the placeholder, otherwise the content is reparented, shown and flattened.
 */
using UE = UnityEngine;

namespace Passage.Assets.Scripts.UI
{
	public static class ContentSetter
	{
		public static void SetContent(UE.RectTransform placeholder, UE.RectTransform content)
		{
			if (placeholder.childCount > 0)
			{
				for (int i = 0; i < placeholder.childCount; i++)
				{
					placeholder.GetChild(i).gameObject.SetActive(false);
				}

				placeholder.DetachChildren();
			}

			if (content == null)
			{
				placeholder.gameObject.SetActive(false);
			}
			else
			{
				content.gameObject.SetActive(true);
				content.SetParent(placeholder, true);
				// SetParent with true keeps the world transform, so scale and z are reset to match
				// the placeholder's frame.
				content.localScale = UE.Vector3.one;

				UE.Vector3 anchoredPosition = content.anchoredPosition3D;
				anchoredPosition.z = 0.0f;
				content.anchoredPosition3D = anchoredPosition;

				placeholder.gameObject.SetActive(true);
			}
		}
	}
}

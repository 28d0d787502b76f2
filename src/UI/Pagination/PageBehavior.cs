/*
 * One pagination indicator: it toggles its selected image and, when clicked, raises Selected with
 * its PageNumber if anything is subscribed.
 */
using System;
using UnityEngine;

namespace Passage.Assets.Scripts.UI.Pagination
{
	public class PageBehavior : MonoBehaviour
	{
		public GameObject SelectedImage;

		public int PageNumber { get; set; }

		public event EventHandler<EventArgs<int>> Selected;

		public void SetSelected(bool selected)
		{
			SelectedImage.SetActive(selected);
		}

		public void Clicked()
		{
			if (Selected != null)
				EventRaiser.Instance.RaiseEvent(Selected, new EventArgs<int>(PageNumber));
		}
	}
}

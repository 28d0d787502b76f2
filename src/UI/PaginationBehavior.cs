/*
 * Keeps a row of page indicators in step with a horizontally scrolled panel and snaps the panel to
 * whole pages. Configure must run first to create the indicators and store the page width and
 * offsets. ScrollValueChanged turns the panel's x position into a page, highlights it and raises
 * PageChanged, and once a drag has ended it starts a snap. Clicking an indicator calls GoToPage
 * instead. Update then eases the panel toward targetPositionX each frame until it is close enough.
 */
using System;
using Passage.Assets.Scripts.UI.Pagination;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
	public class PaginationBehavior : MonoBehaviour
	{
		PageBehavior[] pages;
		RectTransform panelRectTransform;
		ScrollRect scrollRectPanel;
		int pageSize;
		int offsetPage;
		bool slowDrag;
		bool snapToPosition;
		bool dragging;
		bool positionSelected;
		bool drag;
		int targetPositionX;
		int lastPageToSnap;
		float? offsetMax;

		public PageBehavior PagePrefab;
		public GameObject PagesContainer;
		public event EventHandler<EventArgs<int>> PageChanged;

		/*
		 * drag = Is posible to drak
		 * offsetPage = It's like index to start select pages
		 * offsetMax = Define a offset where user is not be able to drag anymore. (Only works for right side)
		 */
		public void Configure(int pagesCount, int pageSize, RectTransform panelRectTransform, ScrollRect scrollRectPanel, bool drag, int offsetPage = 0, float? offsetMax = null)
		{
			// Each call builds a fresh indicator array with page 0 selected, and each indicator
			// reports clicks to OnSelected.
			pages = new PageBehavior[pagesCount];
			this.pageSize = pageSize;
			this.panelRectTransform = panelRectTransform;
			this.scrollRectPanel = scrollRectPanel;
			this.drag = drag;
			this.offsetPage = offsetPage;
			this.offsetMax = offsetMax;
			
			for (int i = 0; i < pagesCount; i++)
			{
				PageBehavior page = (PageBehavior) Instantiate(this.PagePrefab, Vector2.zero, Quaternion.identity);
				page.SetSelected(i == 0);
				page.PageNumber = i;
				page.Selected += OnSelected;
				page.transform.SetParent(this.PagesContainer.transform, false);
				pages[i] = page;
			}
		}

		public void GoToPage(int pageNumber)
		{
			// positionSelected stops ScrollValueChanged from re-snapping to the pages passed
			// during this animated scroll.
			slowDrag = false;
			positionSelected = true;
			SnapToPage(pageNumber);
		}

		public void HidePagesButtons()
		{
			foreach (var page in pages)
			{
				page.gameObject.SetActive(false);
			}
		}

	    public void ShowPagesButtons()
	    {
            foreach (var page in pages)
            {
                page.gameObject.SetActive(true);
            }
	    }

		void Update()
		{
			SnapToPosition();
		}

		public void StartDrag()
		{
			// Cancels any snap in progress so the panel does not fight the user's drag.
			dragging = true;
			positionSelected = snapToPosition = false;
		}

		public void EndDrag()
		{
			dragging = false;
		}

		public void ScrollValueChanged(Vector2 value)
		{
			//Fix offset on both sides
			if(pages == null || pages.Length == 0){
				return;
			}
			
			int pageReached = GetPageByPosition();
			
			// The reached page is kept within offsetPage and the last page.
			if(offsetPage <= 0 && pageReached < offsetPage){
				pageReached = offsetPage;
			}else if(pageReached > pages.Length-1){
				pageReached = pages.Length-1;
			}

			SelectPage(pageReached);

			if (!positionSelected && !dragging && drag)
				SnapToPage(pageReached);
		}

		private void SnapToPosition()
		{
            if (panelRectTransform == null)
                return;

			if (!snapToPosition)
				return;

			float smoothTime = 0.05f;
			float velocity = 1.5f;

			if (slowDrag)
			{
				smoothTime = 0.75f;
				velocity = 1f;
			}

			// velocity is reset every frame as a local, so SmoothDamp restarts from a fixed speed
			// rather than carrying momentum.
			float newX = Mathf.SmoothDamp(this.panelRectTransform.anchoredPosition.x, targetPositionX, ref velocity, smoothTime);
			this.panelRectTransform.anchoredPosition = new Vector2(newX, this.panelRectTransform.anchoredPosition.y);

			// Snapping stops within 5 units of the target, or once the panel reaches the
			// right-hand limit of pageSize minus its width.
			if (this.panelRectTransform.anchoredPosition.x <= this.pageSize - this.panelRectTransform.sizeDelta.x || Mathf.Abs(targetPositionX - this.panelRectTransform.anchoredPosition.x) < 5)
			{
				snapToPosition = positionSelected = false;
			}
		}

		void OnSelected(object sender, EventArgs<int> e)
		{
			GoToPage(e.Data);
		}

		private void SelectPage(int pageNumber)
		{
			foreach (var pageBehavior in pages)
			{
				pageBehavior.SetSelected(pageBehavior.PageNumber == pageNumber);
			}

			if (PageChanged != null)
				EventRaiser.Instance.RaiseEvent(PageChanged, new EventArgs<int>(pageNumber));
		}

		private void SnapToPage(int pageNumber)
		{
			SetTargetX(pageNumber);
			snapToPosition = true;
		}

		/// <summary>
		/// e.g. pageSize 300, offsetPage 1 and page 3 give -900 + 300 = -600.
		/// </summary>
		private void SetTargetX(int pageNumber)
		{
			//Correct position with multiplying the page size be the current page number
			targetPositionX =
				-pageSize*pageNumber + offsetPage * pageSize;
		}

		private int GetPageByPosition()
		{
			if (pages == null || pages.Length == 0)
			{
				return 0;
			}
		        // Past offsetMax minus the panel width, the last page is reported whatever the
		        // rounding below would give.
		        if(offsetMax != null && panelRectTransform.anchoredPosition.x < (float) offsetMax - panelRectTransform.sizeDelta.x){
		            return pages.Length - 1;
		        }
			// Inverse of SetTargetX: x -600 with pageSize 300 and offsetPage 1 gives -((-600 -
			// 300) / 300) = 3.
			return (-(int) Mathf.Round((panelRectTransform.anchoredPosition.x - (offsetPage * pageSize))/pageSize));
		}
	}
}

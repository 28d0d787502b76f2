/*
 * Runs the welcome-offer dialog as a paged view. Page -1 is a summary with a more-info button, and
 * pages from 0 on hold the detail pages navigated with page buttons. Offer texts are filled once
 * in Start from the welcome-offer configuration. Every show resets to the summary and restarts the
 * countdown to the offer's end. Buying subscribes a one-shot success/failure pair, and success
 * hides the dialog.
 */
namespace Passage.Assets.Scripts.UI
{
	using System;
	using Foundation;
	using GameManagment;
	using Localization;
	using UI;
	using UnityEngine;
	using UnityEngine.UI;

	public class UiWelcomeOfferContentBehavior : UiContentBehavior
	{
		public WaitingTimer RemainingTime;
		public Text Price;
		public Text[] GemsInfo;
		public Text[] CoinsInfo;
		public Text[] LifeInfo;
		public Text GhostInfo;
        public Text GhostExtendInfo;
		public RectTransform ContentRectTransform;
		public PaginationBehavior Pagination;
		public ScrollRect ScrollRectPanel;
		public GameObject MoreInfoButton;

		const int ElemWidth = 932;
		const int PagesCount = 7;
		const string ElementTemplate = "{0} x";

		public override string Name
		{
			get { return "WelcomeOffer"; }
		}

		private void Start()
		{
			// offsetPage -1 makes page indices start at -1, the summary page that OnShow and
			// OnPageChanged rely on.
			Pagination.Configure(PagesCount, ElemWidth, ContentRectTransform, ScrollRectPanel, true, offsetPage: -1);
			Pagination.HidePagesButtons();
			Pagination.PageChanged += OnPageChanged;
			SetOfferInfo();
		}

		public override void OnShow()
		{
			base.OnShow();

			// Scrolling stays disabled until UiOpenDone re-enables it, so the pages cannot be
			// dragged while the dialog is opening.
			ScrollRectPanel.enabled = false;
			Pagination.GoToPage(-1);

			var secondsToEnd = Game.WelcomeOffer.GetSecondsToEnd();
			// A null remaining time starts the countdown at zero.
			RemainingTime.Initialize(TimeSpan.FromSeconds(secondsToEnd ?? 0));
			RemainingTime.StartCounting();
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Pagination.PageChanged -= OnPageChanged;
		}

		void OnPageChanged(object sender, EventArgs<int> e)
		{
			// Page -1 is the summary, which hides the page buttons and brings back the more-info
			// button; any other page does the reverse.
			if (e.Data == -1)
			{
				Pagination.HidePagesButtons();
				MoreInfoButton.SetActive(true);
			}
			else
			{
				ShowPagination();
			}
		}

		public void MoreInfo()
		{
			ShowPagination();
			Pagination.GoToPage(0);
		}

		void ShowPagination()
		{
			Pagination.ShowPagesButtons();
			MoreInfoButton.SetActive(false);
		}

		void SetOfferInfo()
		{
			var configuration = Game.WelcomeOffer.Get();
			Price.text = configuration.Price;

			// Each array can hold several labels for the same amount, and all of them get the same
			// "N x" text.
			foreach (var info in GemsInfo)
			{
				info.text = string.Format(ElementTemplate, configuration.Gems);
			}
			foreach (var info in CoinsInfo)
			{
				info.text = string.Format(ElementTemplate, configuration.Coins);
			}
			foreach (var info in LifeInfo)
			{
				info.text = string.Format(ElementTemplate, configuration.Lifes);
			}

			GhostInfo.text = string.Format(ElementTemplate, configuration.Ghosts);
            // The localized title is a format string whose {0} receives the ghost count.
            GhostExtendInfo.text = string.Format(Texts.UI_WelcomeOffer_GhostBust_Title, configuration.Ghosts);
        }

		public void BuyNow()
		{
			Game.WelcomeOffer.OnBoughtSuccess += OnWelcomeOfferBoughtSuccess;
			Game.WelcomeOffer.OnBoughtFailure += OnWelcomeOfferBoughtFailure;
			Game.WelcomeOffer.Buy();
		}

		void OnWelcomeOfferBoughtSuccess(object sender, EventArgs e)
		{
			Game.WelcomeOffer.OnBoughtSuccess -= OnWelcomeOfferBoughtSuccess;
			Game.WelcomeOffer.OnBoughtFailure -= OnWelcomeOfferBoughtFailure;
			Hide();
		}

		/// <summary>
		/// Failure only detaches the handlers and leaves the dialog open.
		/// </summary>
		void OnWelcomeOfferBoughtFailure(object sender, EventArgs e)
		{
			Game.WelcomeOffer.OnBoughtSuccess -= OnWelcomeOfferBoughtSuccess;
			Game.WelcomeOffer.OnBoughtFailure -= OnWelcomeOfferBoughtFailure;
		}

		public override void UiOpenDone()
		{
			base.UiOpenDone();
			ScrollRectPanel.enabled = true;
		}
	}
}

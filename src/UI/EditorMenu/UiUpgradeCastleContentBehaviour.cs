/*
 * Fills a castle-upgrade panel from the current power and the next upgrade. It shows the upgrade
 * value with its signed change, the cost and the waiting time, picks the icon for the property
 * type, and shows or hides one action button. The button is created once in Awake under the Button
 * transform and reused by every Configure call, so Configure depends on Awake having run first.
 */
namespace Passage.Assets.Scripts.UI.EditorMenu
{
	using System;
	using System.Linq;
	using Castle;
	using GameManagment.Enums;
	using GameManagment.Server;
	using Localization;
	using UnityEngine;
	using UnityEngine.UI;

	public class UiUpgradeCastleContentBehaviour : UiContentBehavior
	{
		public override string Name
		{
			get { return "UpgradeCastle"; }
		}

		public Text Power;
		public Text Coins;
		public Text Time;
		public Image PropertyIcon;

		public RectTransform Button;
		public GameObject ButtonPrefab;
		public CastlePropertyTypeIcon[] PropertyIcons;

		UiButtonBehavior _button;

		const string PowerTextTemplate = "{0}: <color=#452706FF>{1}</color> <color=#55AC07FF>({2}{3})</color>";
		const string CoinTextTemplate = "{0}: <color=#452706FF>{1}</color>";
		const string TimeTextTemplate = "{0}: <color=#452706FF>{1}:{2}</color>";
		const string LongTimeTextTemplate = "{0}: <color=#452706FF>{1}:{2}:{3}</color>";


		protected override void Awake()
		{
			base.Awake();
			_button = CreateButton();
		}

		public void Configure(int power, CastlePropertyItemUpgrade nextUpgrade, CastlePropertyType propertyType, UiContentButtonConfiguration buttonConfiguration)
		{
			var waitingTime = TimeSpan.FromSeconds(nextUpgrade.WaitingTime);
			// The sign prefix is only added when the difference is positive: power 10 to Value 15
			// shows "(+5)", 15 to 12 shows "(-3)" because the number carries its own minus, and no
			// change shows "(0)".
			var powerDifference = nextUpgrade.Value - power;

			Power.text = string.Format(PowerTextTemplate, new object[] { Texts.UI_Value, nextUpgrade.Value, powerDifference > 0 ? "+" : string.Empty, powerDifference });
			Coins.text = string.Format(CoinTextTemplate, Texts.UI_Price, nextUpgrade.Cost);

			// Hours is the hours component of the span: 3725 seconds gives "1:02:05", while 125
			// seconds takes the short branch and gives "2:05" with unpadded minutes.
			if (waitingTime.Hours > 0)
			{
				Time.text = string.Format(LongTimeTextTemplate, new object[] { Texts.UI_Duration, waitingTime.Hours, waitingTime.Minutes.ToString("00"), waitingTime.Seconds.ToString("00") });
			}
			else
			{
				Time.text = string.Format(TimeTextTemplate, Texts.UI_Duration, waitingTime.Minutes, waitingTime.Seconds.ToString("00"));
			}

			// Single throws unless exactly one entry in PropertyIcons has this type, so the array
			// needs one icon per type that can be configured.
			PropertyIcon.sprite = PropertyIcons.Where(x => x.Type == propertyType).Single().Icon;
			PropertyIcon.SetNativeSize();

			// A null configuration hides the button, and a non-null one shows it and passes on its
			// text, style and action.
			ConfigureButton(buttonConfiguration);
		}

		UiButtonBehavior CreateButton()
		{
			var button = Instantiate(ButtonPrefab);
			button.transform.SetParent(Button, false);
			return button.GetComponent<UiButtonBehavior>();
		}

		void ConfigureButton(UiContentButtonConfiguration configuration)
		{
			var isVisible = configuration != null;
			_button.gameObject.SetActive(isVisible);

			if (isVisible)
			{
				_button.Configure(this, configuration.Text, configuration.Style, configuration.Action);
			}
		}
	}
}

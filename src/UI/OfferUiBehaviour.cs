/*
 * Offer window reported as a modal UI object, with a parameterless Buy entry point.
 */
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
	public class OfferUiBehaviour : UiBehaviour
	{
		public override UiObjectType ObjectType
		{
			get { return UiObjectType.Modal; }
		}

		public void Buy()
		{
		}
	}
}

/*
 * Modal loading window whose open and hide animation hooks are overridden with empty bodies.
 */
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
	public class LoadingUiBehaviour : UiBehaviour
	{
		public override UiObjectType ObjectType
		{
			get { return UiObjectType.Modal; }
		}

		protected override void PlayWindowOpen(bool showAnimation)
		{
		}

		protected override void PlayWindowHide(bool showAnimation)
		{
		}
	}
}

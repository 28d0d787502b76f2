/*
 * Confirmation window for leaving a level. Stay closes the window. Leave runs the action given to
 * Configure and does not close the window itself; without a configured action it does nothing.
 */
using System;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
	public class UiLevelExitContentBehavior: UiContentBehavior
	{
		public GameObject HeartImage;
		public UnityEngine.UI.Text Description;
		
		private Action _laveAction;
		
		public override string Name { get { return "LevelExit"; } }
		
		private void Start()
		{
			HeartImage.SetActive(!GameManager.Instance.Version.PremiumMode);
			
			Description.text = Texts.UI_LevelExit_Description;
		}
			
		public void Stay()
		{
			Close();
		}
		
        public void Leave()
        {
            if (_laveAction != null)
            {
            	_laveAction();
            }
        }
		
		public void Configure(Action leaveAction)
		{
			_laveAction = leaveAction;
		}
	}
}

/*
 * Level-failed window with an optional action button and, from a set level onward, a booster
 * offer. Awake builds the button and the booster once, Configure shows or hides the button
 * container, and OnShow refreshes the booster each time the window opens. Closing does not hide
 * the window through the UI manager; instead it runs the level-failed action and loads the level
 * board.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.LevelBoard;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using UnityEngine;

namespace Passage.Assets.Scripts.UI
{
    public class UiLevelFailedContentBehavior : UiContentBehavior
    {
        public GameObject ButtonPrefab;
        public RectTransform Button;
        public RectTransform BoosterPanel;
        public LevelBoardBoosterBehavior BoosterPrefab;

        private UiButtonBehavior _button;
        private LevelBoardBoosterBehavior _booster;
        
        public override string Name { get { return "LevelFailed"; } }
        
        private void Awake()
        {
            _button = CreateButton();
            _booster = CreateBoosters();
        }

        public void Configure(UiContentButtonConfiguration buttonConfiguration)
        {
            var hasButtonConfiguration = buttonConfiguration != null;
            // A null configuration hides the whole button area, so the window can appear without
            // any button.
            Button.gameObject.SetActive(hasButtonConfiguration);
            
            if (hasButtonConfiguration)
            {
                ConfigureButton(buttonConfiguration);
            }
        }

        public override void OnShow()
        {
            base.OnShow();
                    
            if (_booster != null)
            {
                _booster.Initialize(this, true);
            }
        }

        /// <summary>
        /// Neither base.Close nor OnClose runs here.
        /// </summary>
        public override void Close()
        {
            LevelActions.LevelFailedAction();

            GameManager.Instance.Navigation.LoadLevelBoard(this);
        }

        private UiButtonBehavior CreateButton()
        {
            var obj = Instantiate(ButtonPrefab);
            obj.transform.SetParent(Button, false);
            return obj.GetComponent<UiButtonBehavior>();
        }

        private LevelBoardBoosterBehavior CreateBoosters()
        {
            var levelNumber = Game.Level.GetCurrentLevelNumberToPlay();

            // With no current level number the booster is always created. Otherwise it is created
            // only at or above the booster threshold; below it, null is returned, which OnShow
            // checks.
            if (!levelNumber.HasValue || levelNumber.Value >= Game.LevelBooster.LevelToEnabledBooster)
            {
                var obj = Instantiate(BoosterPrefab);
                obj.transform.SetParent(BoosterPanel, false);
                return obj;
            }

            return null;
        }

        private void ConfigureButton(UiContentButtonConfiguration configuration)
        {
            var hasConfiguration = configuration != null;
            _button.gameObject.SetActive(hasConfiguration);

            if (hasConfiguration)
            {
                _button.Configure(this, configuration.Text, configuration.Style, configuration.Action);
            }
        }
    }
}

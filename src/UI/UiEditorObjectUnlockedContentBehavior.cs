/*
 * Popup announcing a newly unlocked board object. Awake builds an optional action button and a
 * sorcerer figure pinned near the right edge of the screen. Configure sets the button, the info
 * text and the object's editor sprite, looked up by name.
 */
using Passage.Assets.Scripts.CommonLogic;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.Localization;
using Passage.Assets.Scripts.ResourcesLoading;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiEditorObjectUnlockedContentBehavior : UiContentBehavior
    {
        public Text Info;
        public Image Icon;
        public RectTransform Button;
        public GameObject ButtonPrefab;
        public GameObject SorcererPrefab;

        private UiButtonBehavior _button;

        public override string Name { get { return "EditorObjectUnlocked"; } }

        protected override void Awake()
        {
            base.Awake();
            _button = CreateButton();
            CreateSorcerer();
        }

        private UiButtonBehavior CreateButton()
        {
            var button = Instantiate(ButtonPrefab);
            button.transform.SetParent(Button, false);
            return button.GetComponent<UiButtonBehavior>();
        }

        private void CreateSorcerer()
        {
            var sorcerer = Instantiate(SorcererPrefab);
            // Parenting with worldPositionStays false keeps the prefab's local layout relative to
            // this window.
            sorcerer.transform.SetParent(transform, false);
            var behaviour = sorcerer.GetComponent<UiImagePositioningBehavior>();
            // Viewport x 0.95 with y 0 places the sorcerer near the bottom right. The positioning
            // component's Start, which runs after this assignment, applies the new value.
            behaviour.ViewportPostion = new Vector2(0.95f,0);
        }

        public void Configure(string boardObjectName, UiContentButtonConfiguration buttonConfiguration)
        {
            // A null configuration hides the button instead of keeping an earlier action.
            var showButton = buttonConfiguration != null;
            _button.gameObject.SetActive(showButton);
            if (showButton)
            {
                _button.Configure(this, buttonConfiguration.Text, buttonConfiguration.Style, buttonConfiguration.Action);
            }

            Info.text = Texts.UI_NewBoardObject;
            Icon.gameObject.SetActive(true);
            try
            {
                // The sprite name comes from SpriteHelper, and the editor sprite set is looked up
                // by that name. Any failure, such as a missing key, is caught below.
                Icon.sprite = SpritesSource.GetAll("Sprites/PassageBoard/Editor")[SpriteHelper.GetSpriteNameForObject(boardObjectName, false)];
            }
            catch
            {
                // On failure the icon stays visible with its previous sprite, and the object name
                // is logged.
                Debug.LogError("brak spritu dla obiektu: " + boardObjectName);
            }
        }
    }
}

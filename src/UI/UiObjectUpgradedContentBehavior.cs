/*
 * Window announcing an upgraded board object. Awake places one icon instance under ObjectIcon.
 * Configure passes the object and its new level to that icon and writes a two-line text.
 */
using Passage.Assets.Scripts.Common;
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.PassageBoard;
using Passage.Assets.Scripts.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiObjectUpgradedContentBehavior : UiContentBehavior
    {
        public Text Text;
        public RectTransform ObjectIcon;
        public GameObject ObjectIconPrefab;

        private UiObjectUpgradeIconBehaviour _objectIconBehavior;
        
        private GameManager Game { get { return GameManager.Instance; } }

        public override string Name { get { return "ObjectUpgraded"; } }

        private const string RichTextTemplate = "<color=#B77A38FF>{0}</color>\n<color=#452706FF>{1}</color>";
        
        private void Awake()
        {
            var icon = Instantiate(ObjectIconPrefab);
            icon.transform.SetParent(ObjectIcon, false);
            _objectIconBehavior = icon.GetComponent<UiObjectUpgradeIconBehaviour>();
        }
        
        public void Configure(ObjectUpgradInfo objectUpgradedInfo)
        {
            _objectIconBehavior.Configure(objectUpgradedInfo.Level, objectUpgradedInfo.BoardObject);
            // The first line holds the object's translated name and the second the translated
            // upgrade message, each wrapped in its own color tag from RichTextTemplate.
            Text.text = string.Format(RichTextTemplate, Translations.GetBoardObjectName(objectUpgradedInfo.BoardObject.TypeId), Translations.GetText("Ui.ObjectUpgraded"));
        }
    }
}

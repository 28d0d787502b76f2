/*
 * Shows an object's upgrade level as text and sets its icon by looking up the sprite named for the
 * board object in the sprites loaded from the board editor folder.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Passage.Assets.Scripts.UI
{
    public class UiObjectUpgradeIconBehaviour : MonoBehaviour
    {
        public Text Level;
        public Image ObjectIcon;

        public void Configure(int currentLevel, Passage.Assets.Scripts.PassageBoard.IBoardObject boardObject)
        {
            Level.text = currentLevel.ToString();
            var names = ResourcesLoading.SpritesSource.GetAll("Sprites/PassageBoard/Editor");
            ObjectIcon.sprite = names[CommonLogic.SpriteHelper.GetSpriteNameForObject(boardObject.Name, false)];
        }
    }
}

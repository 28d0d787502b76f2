using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers
{
    /// <summary>
    /// Records that the board holds magic potions, which makes the shuriken counter show.
    /// </summary>
    public class MagicPotionBoardObjectCreationHandler
    {
        public void MagicPotionBoardObjectCreation(BoardObjectDescriptor descriptor, MagicPotionBoardObjectBehavior behavior)
        {
            BoardCollectedItemInfo.Instance.AddMagicPotion();
        }
    }
}

using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers
{
    /// <summary>
    /// Counts every spawned exit key as one the player has to collect.
    /// </summary>
    public class KeyBoardObjectCreationHandler
    {
        public void KeyBoardObjectCreation(BoardObjectDescriptor descriptor, KeyBoardObjectBehavior behavior)
        {
            BoardCollectedItemInfo.Instance.AddKey(behavior);
        }
    }
}

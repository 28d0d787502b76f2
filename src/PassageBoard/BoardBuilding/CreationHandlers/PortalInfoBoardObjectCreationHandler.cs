using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers
{
    /// <summary>
    /// Gathers spawned portals and portal keys into the builder's portal info; portal keys are
    /// also offered to the player through BoardCollectedItemInfo.
    /// </summary>
    public class PortalInfoBoardObjectCreationHandler
    {
        private readonly BoardBuilderPortalInfo _portalInfo;

        public PortalInfoBoardObjectCreationHandler(BoardBuilderPortalInfo portalInfo)
        {
            _portalInfo = portalInfo;
        }

        public void PortalBoardObjectCreation(BoardObjectDescriptor descriptor, PortalBoardObjectBehavior behavior)
        {
            _portalInfo.PortalList.Add(behavior);
        }

        public void PortalKeyBoardObjectCreation(BoardObjectDescriptor descriptor, PortalKeyBoardObjectBehavior behavior)
        {
            _portalInfo.PortalKeyList.Add(behavior);
            BoardCollectedItemInfo.Instance.AddPortalKey(behavior);
        }
    }
}

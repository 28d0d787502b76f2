using System.Collections.Generic;
using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding
{
    /// <summary>
    /// The portals and portal keys spawned for the board being built, gathered so that each portal
    /// can be linked to its partner and key once all of them exist.
    /// </summary>
    public class BoardBuilderPortalInfo
    {
        public BoardBuilderPortalInfo()
        {
            PortalList = new List<PortalBoardObjectBehavior>();
            PortalKeyList = new List<PortalKeyBoardObjectBehavior>();
        }

        public List<PortalBoardObjectBehavior> PortalList { get; private set; }

        public List<PortalKeyBoardObjectBehavior> PortalKeyList { get; private set; }
    }
}

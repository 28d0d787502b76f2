/*
 * Open hole variant of the floor-hole trap: it starts collapsed, so Start fires the immediate
 * collapse trigger and contact cannot activate it.
 */
using UnityEngine;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Traps.FloorHoleTrap
{
    public class FloorHoleBoardObjectBehavior : FloorHoleTrapBoardObjectBehavior<FloorHoleBoardObjectDescriptor>
    {
        public override BoardObjectTypeId TypeId => BoardObjectTypeId.FloorHole;

        public override string Name => "hole";

        protected override bool CollapsedByDeafult => true;
    }
}

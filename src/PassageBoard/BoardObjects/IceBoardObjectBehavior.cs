/*
 * Ice tile on the board. It reports the Ice type id, uses the standard field name, and adds
 * nothing else to the base behavior.
 */
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class IceBoardObjectBehavior : BoardObjectBehavior<BoardObjectDescriptor>
    {
        public override string Name
        {
            get { return BoardObjectName.StandardField; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Ice; }
        }
    }
}

/*
 * Defines the swamp board object, which reports the Swamp type id but uses the standard field
 * name.
 */
using Passage.Assets.Scripts.PassageBoard.BoardEditor.UI;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class SwampBoardObjectBehavior : BoardObjectBehavior<BoardObjectDescriptor>
    {
        public override string Name
        {
            get
            {
                return BoardObjectName.StandardField;
            }
        }

        public override BoardObjectTypeId TypeId
        {
            get
            {
                return BoardObjectTypeId.Swamp;
            }
        }
    }
}

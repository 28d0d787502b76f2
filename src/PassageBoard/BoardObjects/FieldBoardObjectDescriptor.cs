/*
 * Board descriptor that adds only the surface type of a field.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class FieldBoardObjectDescriptor : BoardObjectDescriptor
    {
        public FieldBoardObjectSurfaceType FieldSurfaceType { get; set; }
    }
}

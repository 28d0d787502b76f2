/*
 * A board object that reports the name "start" and the Start type id and adds no behavior of its
 * own.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class StartPointBoardObjectBehavior : BoardObjectBehavior<BoardObjectDescriptor>
    {
        public override string Name
        {
            get { return "start"; }
        }

        public override BoardObjectTypeId TypeId
        {
            get { return BoardObjectTypeId.Start; }
        }
    }
}

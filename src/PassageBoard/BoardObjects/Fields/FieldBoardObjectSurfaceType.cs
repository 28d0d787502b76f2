/*
 * Floor surface types for fields, each a Standard color variant.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Fields
{
    public enum FieldBoardObjectSurfaceType
    {
        StandardBlue,
        StandardBeige,
        StandardYellow,
        StandardOrange,
        StandardGreen,
        StandardBlack,
        StandardGray,
        StandardSand
    }
}

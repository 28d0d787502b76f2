/*
 * Soar direction for editor UI objects: positive or negative.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    public enum ObjectSoarType
    {
        Positive,
        Negative,
    }
}

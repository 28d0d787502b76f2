/*
 * Materials by which board objects can be grouped: rock, wood and metal.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.BoardObjectsGroupingProperties
{
    public enum MaterialType
    {
        Rock,
        Wood,
        Metal
    }
}

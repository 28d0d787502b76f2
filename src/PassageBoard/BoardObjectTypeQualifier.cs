/*
 * Decides whether a board object type counts as a static solid that is not a wall. Only the three
 * tower types qualify.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public static class BoardObjectTypeQualifier
    {
        public static bool IsNonWallStaticSolid(BoardObjectTypeId typeId)
        {
            return typeId == BoardObjectTypeId.TowerCannon
                   || typeId == BoardObjectTypeId.TowerHarmonic
                   || typeId == BoardObjectTypeId.TowerLaser;
        }
    }
}

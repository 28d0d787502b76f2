/*
 * Converts any routed enemy level object into a descriptor. The board-space route becomes world
 * positions, the player lookup is bound, and the upgrade modifier adjusts the level once all
 * fields are copied.
 */
using System.Linq;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public static class RoutedEnemyLevelObjectToRoutedEnemyBoardObjectDescriptorConverter
    {
        public static RoutedEnemyBoardObjectDescriptor Create(RoutedEnemyLevelObject levelObject)
        {
            var descriptor = new RoutedEnemyBoardObjectDescriptor
                                           {
                                               Position = levelObject.Position,
                                               FacingDirection = levelObject.FacingDirection,
                                               Speed = levelObject.Speed,
                                               Route = ConvertEnemyRoute(levelObject.Route),                                               
                                               PlayerBoardObjectBehaviorGetter =
                                                   delegate { return PlayerBoardObjectBehavior.Current; },
                                               Guid = levelObject.Guid,
                                               Level = levelObject.Level,
                                               IsApproved = levelObject.IsApproved,                                               
                                               IsFree = levelObject.IsFree
                                           };
            // Runs last because Modify reads the copied Guid and Level.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }

        private static UnityEngine.Vector2[] ConvertEnemyRoute(Int32Vector2[] intRoute)
        {
            // Each board cell is mapped through BW.BoardPositionToWorldPosition in order; a null
            // route stays null instead of becoming an empty array.
            return intRoute != null ? intRoute.Select(BW.BoardPositionToWorldPosition).ToArray() : null;
        }
    }
}

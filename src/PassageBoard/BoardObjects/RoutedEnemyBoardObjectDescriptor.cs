/*
 * Enemy descriptor that adds a route of world positions. The three Create overloads accept a
 * ghost, goblin or watchman level object and all pass it to the shared converter's
 * RoutedEnemyLevelObject overload.
 */
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class RoutedEnemyBoardObjectDescriptor : EnemyBoardObjectDescriptor
    {
        /// <summary>
        /// Holds world positions converted from board cells, or null when the level object has no
        /// route.
        /// </summary>
        public UnityEngine.Vector2[] Route { get; set; }

        public static RoutedEnemyBoardObjectDescriptor Create(GhostLevelObject levelObject)
        {
            return RoutedEnemyLevelObjectToRoutedEnemyBoardObjectDescriptorConverter.Create(levelObject);
        }

        public static RoutedEnemyBoardObjectDescriptor Create(GoblinLevelObject levelObject)
        {
            return RoutedEnemyLevelObjectToRoutedEnemyBoardObjectDescriptorConverter.Create(levelObject);
        }

        public static RoutedEnemyBoardObjectDescriptor Create(WatchmanLevelObject levelObject)
        {
            return RoutedEnemyLevelObjectToRoutedEnemyBoardObjectDescriptorConverter.Create(levelObject);
        }
    }
}

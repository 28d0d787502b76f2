/*
 * Routed enemy record that takes its equality and hashing from RoutedEnemyLevelObject.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class WatchmanLevelObject : RoutedEnemyLevelObject
    {
    }
}

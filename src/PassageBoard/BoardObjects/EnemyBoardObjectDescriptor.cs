/*
 * Base descriptor for upgradable enemies, adding a speed and a delegate that looks up the player
 * object when it is called.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class EnemyBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public float Speed { get; set; }
        public Func<PlayerBoardObjectBehavior> PlayerBoardObjectBehaviorGetter { get; set; }
    }    
}

/*
 * Builds a wallman descriptor from its level object, copying position, facing, turn direction,
 * speed, Guid, level and the approval and free flags, binding a lookup for the player object, and
 * then letting the shared upgrade modifier replace the level.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors
{
    public class WallmanBoardObjectDescriptor : UpgradableBoardObjectDescriptor
    {
        public int TurnDirection { get; set; }
        public int Speed { get; set; }
        public Func<PlayerBoardObjectBehavior> PlayerBoardObjectBehaviorGetter { get; set; }

        public static WallmanBoardObjectDescriptor Create(WallmanLevelObject levelObject)
        {
            var descriptor = new WallmanBoardObjectDescriptor
                                           {
                                               Position = levelObject.Position,
                                               FacingDirection = levelObject.FacingDirection,
                                               TurnDirection = levelObject.TurnDirection,
                                               Speed = levelObject.Speed,
                                               PlayerBoardObjectBehaviorGetter =
                                                   delegate { return PlayerBoardObjectBehavior.Current; },
                                               Guid = levelObject.Guid,
                                               Level = levelObject.Level,
                                               IsApproved = levelObject.IsApproved,                                               
                                               IsFree = levelObject.IsFree
                                           };
            // Runs after the initializer because Modify reads Guid and Level from the finished
            // descriptor.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}

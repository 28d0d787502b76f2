/*
 * Base descriptor for board objects with an upgrade level, identified by a Guid. Its general
 * Create copies the shared fields and runs the upgrade modifier. The single-pass, triggered-pass
 * and barrel overloads cast their argument and return a plain UpgradableBoardObjectDescriptor.
 */
using System;
using Passage.Assets.Scripts.PassageBoard.BoardObjects.Descriptors.Modifiers;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
    public class UpgradableBoardObjectDescriptor : BoardObjectDescriptor, IUpgradableObject
    {        
        public string Guid { get; set; }
        public int Level { get; set; }

        public static UpgradableBoardObjectDescriptor Create(SinglePassLevelObject levelObject)
        {
            // The cast selects the UpgradableLevelObject overload; without it this call would
            // resolve back to this same method and recurse without end.
            return Create((UpgradableLevelObject)levelObject);
        }

        public static UpgradableBoardObjectDescriptor Create(TriggeredPassLevelObject levelObject)
        {
            return Create((UpgradableLevelObject)levelObject);
        }

        public static UpgradableBoardObjectDescriptor Create(BarrelLevelObject levelObject)
        {
            return Create((UpgradableLevelObject)levelObject);
        }

        public static UpgradableBoardObjectDescriptor Create(UpgradableLevelObject levelObject)
        {
            var descriptor = new UpgradableBoardObjectDescriptor
                                           {
                                               Position = levelObject.Position,
                                               FacingDirection = levelObject.FacingDirection,
                                               Guid = levelObject.Guid,
                                               Level = levelObject.Level,
                                               IsApproved = levelObject.IsApproved,                                               
                                               IsFree = levelObject.IsFree
                                           };
            // Modify needs Guid and Level, so it runs after the initializer.
            UpgradableBoardObjectDescriptorModifier.Instance.Modify(descriptor);
            return descriptor;
        }
    }
}

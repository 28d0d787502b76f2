using Passage.Assets.Scripts.PassageBoard.BoardObjects;

namespace Passage.Assets.Scripts.PassageBoard.BoardBuilding.CreationHandlers
{
    /// <summary>
    /// Finds the spawned objects whose timed upgrade has finished or is still running (known by
    /// Guid from OfflineLevelFinishUpgradeController) and hands them to BoardEditorInfo.
    /// </summary>
    public class UpgradableBoardObjectCreationHandler
    {
        public void HandleUpgradableBoardObjectCreation(IUpgradableObject descriptor, BoardObjectBehavior behavior)
        {
            if (string.IsNullOrEmpty(descriptor.Guid))
            {
                return;
            }

            var editorInfo = BoardEditorInfo.Instance;

            if (descriptor.Guid == editorInfo.UpgradedObjectGuid)
            {
                editorInfo.UpgradedObject = new ObjectUpgradInfo { BoardObject = behavior, Level = descriptor.Level };
            }
            else if (descriptor.Guid == editorInfo.UpgradingObjectGuid)
            {
                editorInfo.UpgradingObject = new ObjectUpgradInfo { BoardObject = behavior, Level = descriptor.Level };
            }
        }
    }
}

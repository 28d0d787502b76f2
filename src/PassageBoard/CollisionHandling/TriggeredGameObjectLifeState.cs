/*
 * Life state of a triggered object: added, updated or removed.
 */
namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public enum TriggeredGameObjectLifeState
    {
        Added,
        Updated,
        Removed
    }
}

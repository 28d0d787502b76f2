/*
 * Links a tracked wrapper to its current list position.
 */
namespace Passage.Assets.Scripts.PassageBoard.CollisionHandling
{
    public class TriggeredGameObjectsCollectionEntry
    {
        public int Index { get; set; }
        public ITriggeredGameObject TriggeredGameObject;
    }
}

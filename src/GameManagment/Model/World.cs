/*
 * A world's id, its number and whether it is unlocked.
 */
namespace Passage.Assets.Scripts.GameManagment.Model
{
    public class World : IWorld
    {
        public string Id { get; set; }
        public int Number { get; set; }
        public bool IsUnlocked { get; set; }
    }
}

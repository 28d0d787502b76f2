namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// A board object with a timed upgrade and the level it has (or will have) after it.
    /// </summary>
    public class ObjectUpgradInfo
    {
        public IBoardObject BoardObject { get; set; }

        public int Level { get; set; }
    }
}

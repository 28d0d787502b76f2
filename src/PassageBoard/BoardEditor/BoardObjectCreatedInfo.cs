namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// An object just placed from the editor catalogue and the price it costs (0 when free).
    /// </summary>
    public class BoardObjectCreatedInfo
    {
        public IBoardObject BoardObject { get; set; }

        public int Price { get; set; }
    }
}

namespace Passage.Assets.Scripts.LevelBoard.Definition
{
    /// <summary>
    /// Layout of the level map: one castle per level, in level order.
    /// </summary>
    public class LevelMapDefinition
    {
        public LevelMapCastleDefinition[] Castles { get; set; }
    }
}

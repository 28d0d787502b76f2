namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Determines the editor mode.
    /// Normal is used to make a pass. Floor and Wall are used
    /// to draw floor and walls respectively.
    /// </summary>
    public enum BoardObjectEditorMode
    {
        /// <summary>
        /// Normal is first and therefore the default editor mode.
        /// </summary>
        Normal,
        Floor,
        Wall,
    }
}

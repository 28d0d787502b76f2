namespace Passage.Assets.Scripts.Ftux.Pointing
{
    /// <summary>
    /// Display finger pointer over or under every popup?
    /// </summary>
    public enum FtuxPointerDisplayLayer
    {
        /// <summary>
        /// Display pointer under every popup.
        /// </summary>
        UnderPopup = 0,

        /// <summary>
        /// Display pointer over every popup.
        /// </summary>
        OverPopup = 1,
    }
}

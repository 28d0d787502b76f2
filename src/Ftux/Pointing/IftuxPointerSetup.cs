namespace Passage.Assets.Scripts.Ftux.Pointing
{
    /// <summary>
    /// Setup data for pointers and finger tips.
    /// </summary>
    public interface IFtuxPointerSetup
    {
        /// <summary>
        /// Display pointer under or over every popup?
        /// </summary>
        FtuxPointerDisplayLayer DisplayLayer { get; }

        /// <summary>
        /// Scale for pointer.
        /// </summary>
        float PointerScale { get; }

        /// <summary>
        /// Scale for fx on the pointer, keeping it on the same position/location.
        /// </summary>
        float PointerFxScale { get; }
    }
}

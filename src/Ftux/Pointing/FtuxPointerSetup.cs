/*
 * Default pointer setup: the overlay sorts over popups, the pointer and effect use scale 1, and
 * every value can be changed after construction.
 */
namespace Passage.Assets.Scripts.Ftux.Pointing
{
    public class FtuxPointerSetup : IFtuxPointerSetup
    {
        public FtuxPointerSetup()
        {
            DisplayLayer = FtuxPointerDisplayLayer.OverPopup;
            PointerScale = 1f;
            PointerFxScale = 1f;
        }

        public FtuxPointerDisplayLayer DisplayLayer { get; set; }
        public float PointerScale { get; set; }
        public float PointerFxScale { get; set; }
    }
}

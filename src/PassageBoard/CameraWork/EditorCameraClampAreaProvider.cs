namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    /// <summary>
    /// In the editor the camera centre may leave the board by a few cells on each side, so fields
    /// can be added at its edges; the board is read again on every use because editing changes it.
    /// </summary>
    public class EditorCameraClampAreaProvider : ICameraClampAreaProvider
    {
        /// <summary>
        /// How many cells beyond the board the camera centre may go.
        /// </summary>
        public const int MarginCells = 3;

        public static readonly EditorCameraClampAreaProvider Current = new EditorCameraClampAreaProvider();

        private EditorCameraClampAreaProvider()
        {
        }

        public RectArea ClampArea
        {
            get
            {
                if (PassageBoardInfo.Current == null)
                {
                    return RectArea.Zero;
                }

                var area = PassageBoardInfo.Current.GetStaticSolidBoundingArea();
                return Int32RectArea.ToRectArea(new Int32RectArea(
                    area.XMin - MarginCells, area.XMax + MarginCells,
                    area.YMin - MarginCells, area.YMax + MarginCells));
            }
        }
    }
}

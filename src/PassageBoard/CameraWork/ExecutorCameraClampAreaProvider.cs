namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    /// <summary>
    /// While a level runs, the camera centre stays over the board: the area is the bounding box of
    /// the board's static solids (walls and towers), taken again by Recalculate after each build.
    /// </summary>
    public class ExecutorCameraClampAreaProvider : ICameraClampAreaProvider
    {
        public static readonly ExecutorCameraClampAreaProvider Current = new ExecutorCameraClampAreaProvider();

        private ExecutorCameraClampAreaProvider()
        {
            ClampArea = RectArea.Zero;
        }

        public RectArea ClampArea { get; private set; }

        public void Recalculate()
        {
            ClampArea = PassageBoardInfo.Current != null
                ? Int32RectArea.ToRectArea(PassageBoardInfo.Current.GetStaticSolidBoundingArea())
                : RectArea.Zero;
        }
    }
}

namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    /// <summary>
    /// Determines in which area the camera can move.
    /// </summary>
    public enum ClampAreaType
    {
        /// <summary>
        /// Executor is first and so the default area.
        /// </summary>
        Executor,
        Editor
    }
}

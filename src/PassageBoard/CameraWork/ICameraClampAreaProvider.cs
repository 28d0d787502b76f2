/*
 * Supplies the rectangle that the camera is clamped to.
 */
namespace Passage.Assets.Scripts.PassageBoard.CameraWork
{
    public interface ICameraClampAreaProvider
    {
        RectArea ClampArea { get; }
    }
}

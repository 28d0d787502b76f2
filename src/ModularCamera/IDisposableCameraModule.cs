/*
 * Extra camera-module contract for modules that need a Dispose step.
 */
namespace Passage.Assets.Scripts.ModularCamera
{
    public interface IDisposableCameraModule
    {
        void Dispose();
    }
}

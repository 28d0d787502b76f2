/*
 * Camera module contract: Apply receives the CameraData that the module acts on.
 */
namespace Passage.Assets.Scripts.ModularCamera
{
    public interface ICameraModule
    {
        void Apply(CameraData cameraData);
    }
}

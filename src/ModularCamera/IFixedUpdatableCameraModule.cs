/*
 * Extra camera-module contract for modules that run a FixedUpdate step.
 */
namespace Passage.Assets.Scripts.ModularCamera
{
    public interface IFixedUpdatableCameraModule
    {
        void FixedUpdate();
    }
}

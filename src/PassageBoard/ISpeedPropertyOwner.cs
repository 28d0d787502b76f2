/*
 * Exposes a speed that can be read and written.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public interface ISpeedPropertyOwner
    {
        float Speed { set; get; }
    }
}

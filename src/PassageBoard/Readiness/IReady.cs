/*
 * Reports whether an object is ready.
 */
namespace Passage.Assets.Scripts.PassageBoard.Readiness
{
    public interface IReady
    {
        bool IsReady { get; }
    }
}

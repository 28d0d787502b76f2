/*
 * Phase of a camera input request: none, begin, ongoing or end.
 */
namespace Passage.Assets.Scripts.PassageBoard.CameraWork.Input
{
    public enum CameraInputRequestState
    {
        None,
        Begin,
        Ongoing,
        End,
    }
}

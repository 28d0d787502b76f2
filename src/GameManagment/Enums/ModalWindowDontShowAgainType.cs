/*
 * Modal windows with a don't-show-again choice, which IOptionsManager reads and sets by these
 * values.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum ModalWindowDontShowAgainType
    {
        MoveObjectOutsideRoute = 0,
        ObjectIsOutsideRoute = 1
    }
}

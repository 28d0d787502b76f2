/*
 * Narrator character types, explicitly numbered 0 to 3.
 */
namespace Passage.Assets.Scripts.UI.Narration
{
    public enum NarratorCharacterType
    {
        NeutralSorcerer = 0,
        NeutralPrincess = 1,
        HappyPrincess = 2,
        SadPrincess = 3,
    }
}

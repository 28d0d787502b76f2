/*
 * Names of player customization color types, kept as string constants so lookups share one
 * spelling. Each value equals its constant name.
 */
namespace Passage.Assets.Scripts.PlayerCustomization
{
    public static class PlayerCustomizationColorTypeNames
    {
        public const string Base = "Base";
        public const string Light = "Light";
        public const string LightSoft = "LightSoft";
        public const string LightStrong = "LightStrong";
        public const string Shadow = "Shadow";
        public const string Contour = "Contour";
        public const string Nails = "Nails";
    }
}

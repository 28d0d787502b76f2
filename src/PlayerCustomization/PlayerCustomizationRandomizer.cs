/*
 * Rerolls a player's look in place. Each of eight customization slots may be replaced by a random
 * name from that slot's own pool, decided by one probability check per slot. Slots that are not
 * rerolled keep whatever value the dictionary already held.
 */
using Passage.Assets.Scripts.Mathematics;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PlayerCustomization
{
    public static class PlayerCustomizationRandomizer
    {
        public static void Randomize(IDictionary<PlayerCustomizationElementType, string> settings, float probabilityElementRandomization)
        {
            // Every slot makes its own TrueWithProbability call, so one slot's outcome never
            // blocks another's. The indexer setter adds a missing key and overwrites an existing
            // one, so the dictionary does not need to be pre-filled. Shirt, cloak and pants draw
            // from the same cloth pool, so two of them can end up with the same name.
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Hair] = PlayerCustomizationHairColorSchemeNames.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Skin] = PlayerCustomizationSkinColorSchemeNames.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Shirt] = PlayerCustomizationClothColorSchemeNames.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Cloak] = PlayerCustomizationClothColorSchemeNames.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Pants] = PlayerCustomizationClothColorSchemeNames.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Boots] = PlayerCustomizationBootsColorSchemeNames.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Cap] = PlayerCustomizationCap.GetRandom();
            if (Math1D.TrueWithProbability(probabilityElementRandomization)) settings[PlayerCustomizationElementType.Emblem] = PlayerCustomizationEmblem.GetRandom();
        }
    }
}

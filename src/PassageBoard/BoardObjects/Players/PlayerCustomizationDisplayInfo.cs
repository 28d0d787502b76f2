/*
 * Holds one process-wide customization dictionary that is created once and never replaced. Every
 * reader shares and changes the same instance.
 */
using Passage.Assets.Scripts.PlayerCustomization;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players
{
    public static class PlayerCustomizationDisplayInfo
    {
        static readonly IDictionary<PlayerCustomizationElementType, string>
            _settings = new Dictionary<PlayerCustomizationElementType, string>();

        public static IDictionary<PlayerCustomizationElementType, string> Settings
        {
            get { return _settings; }
        }
    }
}

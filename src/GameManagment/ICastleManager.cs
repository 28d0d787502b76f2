/*
 * Declares castle property management. Initialize takes the property list, and three dictionaries
 * keyed by CastlePropertyType give every upgrade step, the current level and the current step's
 * value.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;
using System.Collections.Generic;

namespace Passage.Assets.Scripts.GameManagment
{
    public interface ICastleManager
    {
        bool IsCastlePropertiesLoaded { get; }
        void Initialize(CastlePropertyItem[] castleProperties);
        void SetLifeRecycleManager(ILifeRecycleManager lifeRecycleManager);
        Dictionary<CastlePropertyType, CastlePropertyItemUpgrade[]> CastlePropertyItems { get; }
        Dictionary<CastlePropertyType, int> CurrentCastlePropertyLevel { get; }
        Dictionary<CastlePropertyType, CastlePropertyItemUpgrade> CurrentCastlePropertyValue { get; }
        /// <summary>
        /// The property type in the returned pair is nullable, so the key can be null.
        /// </summary>
        KeyValuePair<CastlePropertyType?, TimeSpan> GetUpgradeCastlePropertyInfo();
        void UpgradeCastleProperty(CastlePropertyType propertyType);
        void UpgradeCastlePropertyDone(CastlePropertyType propertyType);
        int GetDoorCount();
    }
}

/*
 * Computes gameplay limits from the castle's current property values and one configured table.
 * Each capacity method reads a single entry from the castle manager's level-resolved values. The
 * life period also reads the config manager's regeneration list. The mercantile rate is a fixed
 * constant.
 */
using System;
using Passage.Assets.Scripts.GameManagment.Enums;
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
    public class AttributeManager : IAttributeManager
    {
        private readonly ICastleManager _castleManager;
        private readonly IConfigManager _configManager;

        public AttributeManager(ICastleManager castleManager, IConfigManager configManager)
        {
            _castleManager = castleManager;
            _configManager = configManager;
        }

        public TimeSpan GetLifePeriod()
        {
            var lifeCount = GetMaxLifeCapacity();
            var regenerationTime = _configManager.LifesRegenerationTime;
            // With no configured regeneration list, the period falls back to 20 minutes (days,
            // hours, minutes, seconds order).
            if (regenerationTime == null || regenerationTime.Count == 0) return new TimeSpan(0, 0, 20, 0);
            // The Energy value, minus 3, picks the entry, capped at the last one; with a list of
            // [20, 15, 10], Energy 4 gives index 1 (15 minutes) and Energy 7 gives min(4, 2) = 2
            // (10 minutes).
            var index = Math.Min(lifeCount - 3, regenerationTime.Count - 1);
            return new TimeSpan(0, 0, regenerationTime[index], 0);
        }

        public int GetMaxLifeCapacity()
        {
            return _castleManager.CurrentCastlePropertyValue[CastlePropertyType.Energy].Value;
        }

        public int GetMaxFieldCapacity()
        {
            return _castleManager.CurrentCastlePropertyValue[CastlePropertyType.BoardSize].Value;
        }

        public int GetMaxObjectsCapacity()
        {
            return _castleManager.CurrentCastlePropertyValue[CastlePropertyType.BoardObjectCount].Value;
        }

        public int GetDoorsCount()
        {
            return _castleManager.CurrentCastlePropertyValue[CastlePropertyType.Doors].Value;
        }

        /// <summary>
        /// Does not depend on castle state or configuration.
        /// </summary>
        public float GetMercantileRate()
        {
            return 0.5f;
        }
    }
}

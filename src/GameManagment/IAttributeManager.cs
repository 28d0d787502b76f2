/*
 * Exposes player limits and rates as getters: capacities, the life period as a TimeSpan, a door
 * count and a float rate.
 */
using System;
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IAttributeManager
    {
        int GetMaxLifeCapacity();
        TimeSpan GetLifePeriod();
        int GetMaxFieldCapacity();
        int GetMaxObjectsCapacity();
        int GetDoorsCount();
        float GetMercantileRate();
    }
}

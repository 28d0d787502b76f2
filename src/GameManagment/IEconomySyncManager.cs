/*
 * Declares one call that returns economy differences as EconomyData.
 */
using Passage.Assets.Scripts.GameManagment.Server;

namespace Passage.Assets.Scripts.GameManagment
{
	public interface IEconomySyncManager
	{
        EconomyData GetEconomyDifferences();
	}
}

/*
 * Converts between achievement names and achievement ids in both directions.
 */
namespace Passage.Assets.Scripts.GameManagment
{
	public interface IAchievementMapper
	{
	    string GetAchievementId(string name);
	    string GetAchievementName(string id);
	}
}

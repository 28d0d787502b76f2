/*
 * Reports the platform as the fixed string "mobile".
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public class PlatformManager : IPlatformManager
    {
        public PlatformManager()
        {
        }

        public string GetPlatform()
        {
            return "mobile";
        }
    }
}

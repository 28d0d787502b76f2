namespace Passage.Assets.Scripts.GameManagment
{
    public interface IPlatformManager
    {
        /// <summary>
        /// Returns the platform name as a string.
        /// </summary>
        string GetPlatform();
    }
}

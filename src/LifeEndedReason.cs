/*
 * Enumerates the reasons a life ended; Unknown comes first, so it is the enum's default value.
 */
namespace Passage.Assets.Scripts
{
    public enum LifeEndedReason
    {
        Unknown,
        Destroyed,
        Recycled,
        Died,
        Custom
    }
}

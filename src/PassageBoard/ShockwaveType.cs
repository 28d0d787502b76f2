/*
 * Shockwave kinds: explosion, earthquake or hit.
 */
namespace Passage.Assets.Scripts.PassageBoard
{
    public enum ShockwaveType
    {
        Explosion,
        Earthquake,
        Hit,
    }
}

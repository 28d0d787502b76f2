namespace Passage.Assets.Scripts
{
    /// <summary>
    /// The physics layers that the board's objects are put in.
    /// </summary>
    public static class Layers
    {
        public const int Wall = 8;
        public const int Probe = 9;
        public const int Projectiles = 10;
        public const int SolidProjectiles = 11;
    }
}

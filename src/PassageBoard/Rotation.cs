namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// A quarter turn, as a number of FacingDirection steps.
    /// </summary>
    public enum Rotation
    {
        Right = -2,
        Left = 2
    }
}

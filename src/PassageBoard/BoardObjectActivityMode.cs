namespace Passage.Assets.Scripts.PassageBoard
{
    /// <summary>
    /// Represents whether board object is active or inactive.
    /// Making board object inactive leads to hiding its behaviour.
    /// Although when a board object behaviour is deactivated
    /// then it's stopped working. Also it's transparency can be changed.
    /// </summary>
    public enum BoardObjectActivityMode
    {
        /// <summary>
        /// The default value, since it is the first member.
        /// </summary>
        Active,
        Inactive,
    }
}

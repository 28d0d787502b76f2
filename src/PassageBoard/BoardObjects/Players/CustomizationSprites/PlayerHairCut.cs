namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.CustomizationSprites
{
    /// <summary>
    ///     Determines how player's hair looks like - if it is cut and in what way. 
    /// </summary>
    public enum PlayerHairCut
    {
        /// <summary>
        /// COUNT stays last so it equals the number of cuts; new cuts go before it.
        /// </summary>
        Uncut,                                  // Long hair
        CutA,                                   // Short hair, slightly above the ears
        CutB,                                   // Short hair, at the ears
        COUNT
    }
}

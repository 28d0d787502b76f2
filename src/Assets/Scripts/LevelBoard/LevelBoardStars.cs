namespace Assets.Scripts.LevelBoard
{
    /// <summary>
    /// Stars of a level on the map; the values are the star counts (a Level's Stars cast to it).
    /// </summary>
    public enum LevelBoardStars
    {
        NoStars = 0,
        OneStar = 1,
        TwoStars = 2,
        ThreeStars = 3
    }
}

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    /// <summary>
    /// The values are explicit so stored actions keep their meaning; new members take new numbers.
    /// </summary>
    public enum LevelPlayerActionType
    {
        None = 0,
        Move = 1,
        Stop = 2,
        Shoot = 3,
        Turn = 4,
        ShootOn = 5,
        ShootOff = 6,
        TurnV2 = 7,

        // Add new members above this line
    }
}

namespace Passage.Assets.Scripts.PassageBoard.BoardEditor
{
    /// <summary>
    /// States of the route preview trail: waiting for the next run, or moving along the route.
    /// </summary>
    public enum TrailState
    {
        Idle,
        Move
    }
}

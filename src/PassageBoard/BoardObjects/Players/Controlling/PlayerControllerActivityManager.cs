namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Players.Controlling
{
    /// <summary>
    /// Whether the player's own input may drive the player now. Setup decides whether input is
    /// available on the current board at all and whether it starts active; Change switches it on
    /// and off (a dialog freezes it), and has no effect while input is unavailable.
    /// </summary>
    public class PlayerControllerActivityManager
    {
        public static readonly PlayerControllerActivityManager Instance = new PlayerControllerActivityManager();

        private bool _isAvailable;
        private bool _isActive;

        private PlayerControllerActivityManager()
        {
        }

        public bool IsActive
        {
            get { return _isAvailable && _isActive; }
        }

        public void Setup(bool isAvailable, bool isActive)
        {
            _isAvailable = isAvailable;
            _isActive = isActive;
        }

        public void Change(bool isActive)
        {
            _isActive = isActive;
        }
    }
}

namespace Passage.Assets.Scripts.GameManagment
{
    /// <summary>
    /// The castle opens after campaign level 3 and the editor after level 9, the numbers the level
    /// map's unlock popups show; challenges open once the player has saved a maze.
    /// </summary>
    public class ModuleManager : IModuleManager
    {
        private const int CastleLevelNumber = 3;
        private const int EditorLevelNumber = 9;

        private readonly ILevelManager _levelManager;

        public ModuleManager(ILevelManager levelManager)
        {
            _levelManager = levelManager;
        }

        public bool IsCastleEnabled
        {
            get { return IsLevelCompleted(CastleLevelNumber); }
        }

        public bool IsChallangeEnabled
        {
            get { return _levelManager.IsOnlineLevelSaved; }
        }

        public bool IsEditorEnabled
        {
            get { return IsLevelCompleted(EditorLevelNumber); }
        }

        private bool IsLevelCompleted(int levelNumber)
        {
            var levelId = _levelManager.GetLevelIdByNumber(levelNumber);
            if (levelId == null)
            {
                return false;
            }
            var level = _levelManager.GetLevel(levelId);
            return level != null && level.IsCompleted;
        }
    }
}

using System.Collections.Generic;
using Passage.Assets.Scripts.GameManagment;

namespace Passage.Assets.Scripts.LevelBoard
{
    /// <summary>
    /// Boosters the player chose in a level's details for the next play. The choice stays for
    /// every retry; SubtractBoosters spends one of each chosen booster at each start.
    /// </summary>
    public class BoardSelectedBoosterManager
    {
        public static readonly BoardSelectedBoosterManager Instance = new BoardSelectedBoosterManager();

        private readonly List<BoosterTypes> _selectedBoosters = new List<BoosterTypes>();

        private BoardSelectedBoosterManager()
        {
        }

        public IList<BoosterTypes> SelectedBoosters
        {
            get { return _selectedBoosters; }
        }

        public void AddBooster(BoosterTypes type)
        {
            if (!_selectedBoosters.Contains(type))
            {
                _selectedBoosters.Add(type);
            }
        }

        public void RemoveBooster(BoosterTypes type)
        {
            _selectedBoosters.Remove(type);
        }

        public void Clear()
        {
            _selectedBoosters.Clear();
        }

        /// <summary>
        /// Takes one of each chosen booster from the player's boosters; a booster the player has
        /// run out of is no longer chosen.
        /// </summary>
        public void SubtractBoosters()
        {
            var levelBooster = GameManager.Instance.LevelBooster;
            foreach (var type in _selectedBoosters.ToArray())
            {
                switch (type)
                {
                    case BoosterTypes.Ghost:
                        if (levelBooster.GetGhostCount() > 0)
                            levelBooster.RemoveGhostBooster();
                        else
                            _selectedBoosters.Remove(type);
                        break;
                    case BoosterTypes.DoubleCoins:
                        if (levelBooster.GetDoubleCoinsCount() > 0)
                            levelBooster.RemoveDoubleCoinsBooster();
                        else
                            _selectedBoosters.Remove(type);
                        break;
                    case BoosterTypes.DoubleEnergy:
                        if (levelBooster.GetDoubleEnergyCount() > 0)
                            levelBooster.RemoveDoubleEnergyBooster();
                        else
                            _selectedBoosters.Remove(type);
                        break;
                }
            }
        }
    }
}

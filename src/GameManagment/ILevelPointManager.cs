/*
 * Turns a LevelPointInput into a LevelPointResult through a single method.
 */
using Passage.Assets.Scripts.GameManagment.Model;

namespace Passage.Assets.Scripts.GameManagment {
    public interface ILevelPointManager {
        LevelPointResult CalculateResult(LevelPointInput input);
    }
}

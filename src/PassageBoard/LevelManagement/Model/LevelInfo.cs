/*
 * Serializable pair of a level definition and a version tag; both are plain settable properties,
 * and nothing here checks that the tag matches the V1 definition type.
 */
using Passage.Assets.Scripts.GameManagment;
using Passage.Assets.Scripts.GameManagment.Model;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [System.Serializable]
    public class LevelInfo
    {
        public LevelInfo() { }

        public LevelDefinitionVersion LevelDefinitionVersion
        {
            get;
            set;
        }

        public LevelDefinitionV1 LevelDefinition
        {
            get;
            set;
        }
    }
}

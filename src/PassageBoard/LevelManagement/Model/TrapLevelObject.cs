/*
 * Serializable upgradable-object subtype with no members of its own.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class TrapLevelObject : UpgradableLevelObject
    {
    }
}

/*
 * Serializable level format version, with V1 set to 1.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public enum LevelDefinitionVersion
    {
        V1 = 1,
    }
}

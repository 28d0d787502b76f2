/*
 * Serializable level-object subtype that adds no members to LevelObject.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class StartPointLevelObject : LevelObject
    {
    }
}

/*
 * Serializable level object for a magic potion; it adds no members to LevelObject.
 */
using System;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement.Model
{
    [Serializable]
    public class MagicPotionLevelObject : LevelObject
    {
        public MagicPotionLevelObject() : base() { }
    }
}

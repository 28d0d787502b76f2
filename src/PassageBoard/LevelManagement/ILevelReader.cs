/*
 * Parses a LevelInfo from a stream.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using System.IO;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
    public interface ILevelReader
    {
        LevelInfo Read(Stream stream);
    }
}

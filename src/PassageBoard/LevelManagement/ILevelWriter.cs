/*
 * Writes a LevelInfo through an XmlWriter, so the output is XML.
 */
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using System.Xml;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
    public interface ILevelWriter
    {
        void Write(XmlWriter stream, LevelInfo level);
    }
}

/*
 * Serializes a LevelInfo into an XmlWriter supplied by the caller; the writer is neither flushed
 * nor closed here.
 */
using System.Xml;
using System.Xml.Serialization;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
    public class XmlLevelWriter : ILevelWriter
    {
        public virtual void Write(XmlWriter stream, LevelInfo level)
        {
            var xs = new XmlSerializer(typeof (LevelInfo));
            xs.Serialize(stream, level);
        }
    }
}

/*
 * Deserializes a LevelInfo from an XML stream with XmlSerializer, and the caller keeps ownership
 * of the stream.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;

namespace Passage.Assets.Scripts.PassageBoard.LevelManagement
{
    public class XmlLevelReader : ILevelReader
    {
        public LevelInfo Read(Stream stream)
        {
            var xs = new XmlSerializer(typeof (LevelInfo));
            // A null resolver stops the reader from fetching external resources that the document
            // references.
            var settings = new XmlReaderSettings { XmlResolver = null };
            LevelInfo level;
            // Disposing the reader leaves the caller's stream open, since CloseInput defaults to
            // false.
            using (var reader = XmlReader.Create(stream, settings))
            {
                level = xs.Deserialize(reader) as LevelInfo;
            }
            
            return level;
        }
    }
}

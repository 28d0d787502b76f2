/*
 * Writes a version-1 level with a player, two fields, coins, a watchman with a two-point route and
 * an exit to XML in memory. It then reads the level back and checks that it equals the original
 * definition, including the order of the route's points.
 */
using System.IO;
using System.Xml;
using Passage.Assets.Scripts;
using Passage.Assets.Scripts.PassageBoard.LevelManagement;
using Passage.Assets.Scripts.PassageBoard.LevelManagement.Model;
using Xunit;
using Assert = Xunit.Assert;

namespace Passage.Tests
{
    public class LevelFileTests
    {
        [Fact]
        public void LevelWrittenAsXmlReadsBackEqual()
        {
            var definition = new LevelDefinitionV1
            {
                PlayerLevelObject = new PlayerLevelObject { Position = new Int32Vector2(1, 1), FacingDirection = Int32Vector2.Down },
                FieldLevelObjects = new[] { new FieldLevelObject { Position = new Int32Vector2(1, 1) }, new FieldLevelObject { Position = new Int32Vector2(1, 2) } },
                CoinsLevelObjects = new[] { new CoinsLevelObject { Position = new Int32Vector2(1, 2), Value = 5 } },
                WatchmanLevelObjects = new[] { new WatchmanLevelObject { Position = new Int32Vector2(1, 2), Speed = 2, Route = new[] { new Int32Vector2(1, 2), new Int32Vector2(1, 1) } } },
                ExitLevelObjects = new[] { new ExitLevelObject { Position = new Int32Vector2(1, 2) } }
            };
            var level = new LevelInfo { LevelDefinitionVersion = LevelDefinitionVersion.V1, LevelDefinition = definition };

            var stream = new MemoryStream();
            // Disposing the writer flushes everything into the stream; by default an XmlWriter
            // made on a stream leaves that stream open.
            using (var writer = XmlWriter.Create(stream))
            {
                new XmlLevelWriter().Write(writer, level);
            }
            // The stream is rewound so the reader starts at the first byte written.
            stream.Position = 0;
            LevelInfo read = new XmlLevelReader().Read(stream);

            Assert.True(read.LevelDefinition.Equals(definition));
            // The route's second point is checked on its own, to make sure the points come back in
            // the order they were written.
            Assert.Equal(new Int32Vector2(1, 1), read.LevelDefinition.WatchmanLevelObjects[0].Route[1]);
        }
    }
}

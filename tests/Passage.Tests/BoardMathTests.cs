using Passage.Assets.Scripts;
using Passage.Assets.Scripts.Mathematics;
using Xunit;

namespace Passage.Tests
{
    public class BoardMathTests
    {
        [Fact]
        public void InDirectionalLineHoldsOnlyAheadOnTheSameRowOrColumn()
        {
            var from = new Int32Vector2(2, 5);

            Assert.True(Int32Vector2DirectionMath.InDirectionalLine(from, new Int32Vector2(6, 5), Int32Vector2.Right));
            Assert.False(Int32Vector2DirectionMath.InDirectionalLine(from, new Int32Vector2(6, 5), Int32Vector2.Left));
            Assert.False(Int32Vector2DirectionMath.InDirectionalLine(from, from, Int32Vector2.Right));
            Assert.False(Int32Vector2DirectionMath.InDirectionalLine(from, new Int32Vector2(3, 6), Int32Vector2.Right));
        }
    }
}

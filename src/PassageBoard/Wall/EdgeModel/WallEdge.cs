/*
 * Plain data holder for a wall edge: a facing direction stored as an index and as a vector, plus
 * two node positions NodeR and NodeL.
 */
namespace Passage.Assets.Scripts.PassageBoard.Wall.EdgeModel
{
	public class WallEdge
	{
		public WallEdge() { }

		public int FacingDirectionIndex { get; set; }
		public Int32Vector2 FacingDirection { get; set; }
		public Int32Vector2 NodeR { get; set; }
		public Int32Vector2 NodeL { get; set; }
	}
}

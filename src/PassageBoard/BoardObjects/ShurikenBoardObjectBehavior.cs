/*
 * A classic projectile that reports the Bullet type id rather than a type of its own.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects
{
	public class ShurikenBoardObjectBehavior : ClassicProjectileBoardObjectBehavior
	{
		public override BoardObjectTypeId TypeId
		{
			get
			{
				return BoardObjectTypeId.Bullet;
			}
		}
	}
}

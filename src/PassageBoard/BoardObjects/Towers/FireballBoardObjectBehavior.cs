/*
 * Classic projectile that reports its board type as CannonBall; everything else is inherited.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardObjects.Towers
{
  public class FireballBoardObjectBehavior : ClassicProjectileBoardObjectBehavior
  {
    public override BoardObjectTypeId TypeId
    {
      get { return BoardObjectTypeId.CannonBall; }
    }
  }
}

/*
 * Each value pairs a category with a rotation: attack at zero to three, defense at four to seven.
 * Within a category the order runs daily to never, the reverse of LeaderboardRotation, so the
 * numbers do not line up.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public enum LeaderboardType
    {
        AttackDaily = 0,
        AttackWeekly = 1,
        AttackMonthly = 2,
        AttackNever = 3,

        DefenseDaily = 4,
        DefenseWeekly = 5,
        DefenseMonthly = 6,
        DefenseNever = 7
    }
}

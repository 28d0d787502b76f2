/*
 * External account providers; None is last at five, so the default value zero is Google, not None.
 */
namespace Passage.Assets.Scripts.GameManagment.Enums
{
    public enum SocialProvider
    {
        Google = 0,
        GameCenter = 1,
        Facebook = 2,
        Twitter = 3,
        Steam = 4,
        None = 5
    }
}

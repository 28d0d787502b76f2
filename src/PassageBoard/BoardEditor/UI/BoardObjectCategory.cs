/*
 * Board editor object categories, with None as the first value.
 */
namespace Passage.Assets.Scripts.PassageBoard.BoardEditor.UI
{
    public enum BoardObjectCategory
    {
        None,
        Fields,
        Items,
        Fortifications,
        Sentinels,
    }
}

using Foundation;
using Passage.Assets.Scripts.PassageBoard;

namespace Passage.Assets.Scripts.Localization
{
    /// <summary>
    /// Lookups by a key built at run time; Texts holds the fixed ones.
    /// </summary>
    public static class Translations
    {
        private const string BoardObjectTypeIdKeyPrefix = "Ui.BoardObjectTypeId.";

        public static string GetText(string key)
        {
            return LocalizationService.Instance.Get(key);
        }

        /// <summary>
        /// Reads "Ui.BoardObjectTypeId.{typeId}", the keys of Texts.Ui_BoardObjectTypeId_*.
        /// </summary>
        public static string GetBoardObjectName(BoardObjectTypeId typeId)
        {
            return GetText(BoardObjectTypeIdKeyPrefix + typeId);
        }
    }
}

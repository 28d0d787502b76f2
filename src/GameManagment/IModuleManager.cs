/*
 * Three read-only flags telling whether the castle, Challange and editor modules are on.
 */
namespace Passage.Assets.Scripts.GameManagment
{
    public interface IModuleManager
    {
        bool IsCastleEnabled { get; }
        bool IsChallangeEnabled { get; }
        bool IsEditorEnabled { get; }
    }
}

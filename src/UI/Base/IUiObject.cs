/*
 * Base UI object contract with parent, visibility and object type. It can be shown under a parent
 * or hidden, either normally or immediately.
 */
namespace Passage.Assets.Scripts.UI.Base
{
    public interface IUiObject
    {
        IUiObject Parent { get; }

        bool IsVisible { get; }
    
        void Show(IUiObject parent);
    
        void ShowImmediate(IUiObject parent);
    
        void Hide();
    
        void HideImmediate();

        UiObjectType ObjectType { get; }
    }
}

/*
 * Action executed against a UI object.
 */
using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    public interface IUiAction
    {
        void Execute(IUiObject ui);
    }
}

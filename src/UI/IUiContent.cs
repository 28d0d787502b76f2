using Passage.Assets.Scripts.UI.Base;

namespace Passage.Assets.Scripts.UI
{
    /// <summary>
    /// UI content placed inside a host UI object, which Host and SetHost refer to. It is shown and
    /// hidden as a UI object of its own, through its host.
    /// </summary>
    public interface IUiContent : IUiObject
    {
        IUiObject Host { get; }

        string Name { get; }

        /// <summary>
        /// Sets an owner for this UI object. 
        /// Note! You literally supposed to invoke this method only in the following case:
        /// you instantiated some prefab which is a UI content, 
        /// and you want to set an owner of this content before a call to Show method.
        /// Otherwise, you don't need it.
        /// </summary>
        /// <param name="host"></param>
        void SetHost(IUiObject host);
    }
}

namespace Passage.Assets.Scripts.Ftux.StorySystem
{
    /// <summary>
    /// Exposes its own story instance.
    /// </summary>
    public interface IStoryHost
    {
        /// <summary>
        /// The Story object provided by the host.
        /// </summary>
        IStory Story { get; }
    }
}

namespace Passage.Assets.Scripts.Ftux.StorySystem
{
    /// <summary>
    /// A story item that an IStory object executes.
    /// </summary>
    public interface IStoryItem
    {
        /// <summary>
        /// Test to see if an item is executable at this time.
        /// </summary>
        /// <returns>Returns true if it's executable.</returns>
        bool CanExecute();

        /// <summary>
        /// Execute.
        /// </summary>
        void Execute();
    }
}

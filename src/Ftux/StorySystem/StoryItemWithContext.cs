/*
 * Base for story items that carry a context object. WithContext stores the context and returns the
 * same item, so an item can be built and added in one expression.
 */
namespace Passage.Assets.Scripts.Ftux.StorySystem
{
    public abstract class StoryItemWithContext<TStoryContext> : IStoryItem
    {
        public TStoryContext Context { get; protected set; }

        public abstract bool CanExecute();
        public abstract void Execute();

        protected StoryItemWithContext()
        {
        }

        public IStoryItem WithContext(TStoryContext context)
        {
            Context = context;
            return this;
        }
    }
}

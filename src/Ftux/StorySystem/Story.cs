/*
 * Runs story items by polling. Each Update call executes every item whose CanExecute returns true,
 * removes it from the list, and raises one event before and one after it runs. Both events reuse a
 * single args object, so handlers should read StoryItem during the call only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Passage.Assets.Scripts.Ftux.StorySystem
{
    public class StoryItemExecutionEventArgs : EventArgs
    {
        public IStoryItem StoryItem { get; set; }
    }

    public class Story : IStory
    {
        public IList<IStoryItem> StoryItems { get; private set; }

        public event EventHandler<StoryItemExecutionEventArgs> StoryItemExecuting;
        public event EventHandler<StoryItemExecutionEventArgs> StoryItemExecuted;

        /// <summary>
        /// Shared by both events and overwritten on each raise.
        /// </summary>
        private StoryItemExecutionEventArgs _storyItemExecutionEventArgs = new StoryItemExecutionEventArgs();

        public Story()
        {
            StoryItems = new List<IStoryItem>();
        }

        public void Update()
        {
            var items = StoryItems;

            for (var i = 0; i < items.Count; i++)
            {
                var storyItem = items[i];

                if (storyItem.CanExecute())
                {
                    RaiseStoryItemExecuting(storyItem);

                    storyItem.Execute();
                    // Decrementing i revisits slot i, which now holds the next item, so it is not
                    // skipped. Count is read again on every pass, so items appended during Execute
                    // are checked in the same Update.
                    items.RemoveAt(i--);

                    RaiseStoryItemExecuted(storyItem);
                }
            }
        }

        private void RaiseStoryItemExecuting(IStoryItem storyItem)
        {
            _storyItemExecutionEventArgs.StoryItem = storyItem;
            EventRaiser.Instance.RaiseEvent(StoryItemExecuting, _storyItemExecutionEventArgs);
        }

        private void RaiseStoryItemExecuted(IStoryItem storyItem)
        {
            _storyItemExecutionEventArgs.StoryItem = storyItem;
            EventRaiser.Instance.RaiseEvent(StoryItemExecuted, _storyItemExecutionEventArgs);
        }
    }
}

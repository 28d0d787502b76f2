/*
 * Declares a collection of grouping properties that are addressed by their class type, since
 * Remove<T> takes no instance. It supports add, remove, clear and presence checks. The Has
 * overloads can also test a found value with a qualifier and hand it to a consumer.
 */
using System;

namespace Passage.Assets.Scripts
{
    public interface IGroupingProperties
    {
        bool IsEmpty { get; }

        void Add<T>(
            T groupingProperty)
            where T : class;

        void Remove<T>()
            where T : class;
        
        void Clear();

        bool Has<T>()
            where T : class;

        bool Has<T>(
            Func<T, bool> qualifier)
            where T : class;

        bool Has<T>(
            Func<T, bool> qualifier,
            Action<T> consumer)
            where T : class;
    }
}

/*
 * Stores at most one object per type, keyed by the generic type argument. Callers test and use
 * objects by that type. The Has overloads all funnel into the three-argument form, where null
 * means no condition or no action.
 */
using System;
using System.Collections.Generic;

namespace Passage.Assets.Scripts
{
    // Объект, который задает область действия для следующих способностей
    public class GroupingProperties : IGroupingProperties
    {
        private IDictionary<Type, GroupingPropertyRegistration> _storage = new Dictionary<Type, GroupingPropertyRegistration>();

        public bool IsEmpty
        {
            get
            {
                return !Any();
            }
        }


        // Добавить новое
        public void Add<T>(T groupingProperty) where T : class
        {
            // The key is the static T, not the runtime type, so an object added as a base type is
            // found only through that base type. Dictionary.Add throws on a second value for the
            // same type.
            _storage.Add(typeof(T), new GroupingPropertyRegistration(groupingProperty));
        }


        // Удалить
        public void Remove<T>() where T : class
        {
            _storage.Remove(typeof(T));
        }


        // Сбросить/удалить все
        public void Clear()
        {
            _storage.Clear();
        }


        // Проверить наличие
        public bool Has<T>() where T : class
        {
            return Has<T>(null, null);
        }


        // Проверить наличие и соответствие заданному условию
        public bool Has<T>(Func<T, bool> qualifier) where T : class
        {
            return Has(qualifier, null);
        }


        // Проверить наличие и соответствие заданному условию, совершить действие с объектом
        public bool Has<T>(Func<T, bool> qualifier, Action<T> consumer) where T : class
        {
            GroupingPropertyRegistration registration;
            if (!_storage.TryGetValue(typeof(T), out registration))
            {
                return false;
            }

            // The entry was stored under typeof(T), so this cast yields the stored object.
            var groupingProperty = registration.GroupingProperty as T;

            // With no qualifier, presence alone is enough. The consumer runs only when the result
            // is true.
            var result = (qualifier == null) || qualifier(groupingProperty);
            if (result && consumer != null)
            {
                consumer(groupingProperty);
            }

            return result;
        }

        /// <summary>
        /// Returns true at the first entry found, so it never walks the whole dictionary.
        /// </summary>
        private bool Any()
        {
            foreach (var storage in _storage)
            {
                return true;
            }

            return false;
        }
    }
}

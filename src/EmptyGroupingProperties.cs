using System;

namespace Passage.Assets.Scripts
{
    // Объект, который задает область действия для следующих способностей
    public class EmptyGroupingProperties : IGroupingProperties
    {
        // Пустой объект
        public static readonly IGroupingProperties Value = new EmptyGroupingProperties();

        public bool IsEmpty
        {
            get { return true; }
        }

        // Добавить новое
        public void Add<T>(T groupingProperty) where T : class
        {

        }


        // Удалить
        public void Remove<T>() where T : class
        {

        }


        // Сбросить/удалить все
        public void Clear()
        {

        }


        // Проверить наличие
        public bool Has<T>() where T : class
        {
            return false;
        }


        // Проверить наличие и соответствие заданному условию
        public bool Has<T>(Func<T, bool> qualifier) where T : class
        {
            return false;
        }


        // Проверить наличие и соответствие заданному условию, совершить действие с объектом
        public bool Has<T>(Func<T, bool> qualifier, Action<T> consumer) where T : class
        {
            return false;
        }
    }
}

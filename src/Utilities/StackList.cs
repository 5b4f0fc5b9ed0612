using System.Collections.Generic;

namespace Zenvodor.XQuestARPG1.Utilities
{
    /// <summary>
    /// A stack (last in, first out) whose items can also be removed from the middle.
    /// </summary>
    public class StackList<T>
    {
        private readonly List<T> items = new List<T>();

        public int Count
        {
            get { return items.Count; }
        }

        public void Push(T item)
        {
            items.Add(item);
        }

        public T Pop()
        {
            // On an empty stack the index is -1, and the list throws ArgumentOutOfRangeException.
            T item = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            return item;
        }

        /// <summary>
        /// Removes every occurrence of the item.
        /// </summary>
        public void Remove(T item)
        {
            // Uses the type's default equality; an absent item leaves the stack unchanged.
            items.RemoveAll(x => EqualityComparer<T>.Default.Equals(x, item));
        }
    }
}

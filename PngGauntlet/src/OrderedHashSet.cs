/*
 * A set that keeps items in the order they were first added. A HashSet answers membership tests
 * and a LinkedList gives ordered enumeration and copying. Both must hold the same items, so every
 * change updates both.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PngGauntlet
{
    class OrderedHashSet<T> : ICollection<T>
    {
        HashSet<T> set = new HashSet<T>();
        LinkedList<T> list = new LinkedList<T>();
        #region ICollection<T> Members

        /// <summary>
        /// Duplicates are ignored: the item is appended to the list only when the HashSet reports
        /// it as new.
        /// </summary>
        public void Add(T item)
        {
            if (set.Add(item))
                list.AddLast(item);
        }

        public void Clear()
        {
            set.Clear();
            list.Clear();
        }

        public bool Contains(T item)
        {
            return set.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            // The list removal is a linear scan. If the item is absent there, the set is not
            // touched.
            return list.Remove(item) && set.Remove(item);
        }

        #endregion

        #region IEnumerable<T> Members

        /// <summary>
        /// Yields in insertion order, taken from the list.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            foreach (var item in list)
            {
                yield return item;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace brimebex.Common
{
    /// <summary>
    /// A list that keeps a count of each item in a hash table, so Contains does not scan. Like any
    /// list it may hold an item more than once.
    /// </summary>
    public class HashList<T> : Collection<T>
    {
        private readonly Dictionary<T, int> _counts = new Dictionary<T, int>();
        private int _nullCount;

        public new bool Contains(T item)
        {
            return item == null ? _nullCount > 0 : _counts.ContainsKey(item);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Track(item, 1);
        }

        protected override void SetItem(int index, T item)
        {
            Track(this[index], -1);
            base.SetItem(index, item);
            Track(item, 1);
        }

        protected override void RemoveItem(int index)
        {
            Track(this[index], -1);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _counts.Clear();
            _nullCount = 0;
        }

        private void Track(T item, int delta)
        {
            if (item == null) { _nullCount += delta; return; }
            int count;
            _counts.TryGetValue(item, out count);
            if (count + delta == 0) _counts.Remove(item);
            else _counts[item] = count + delta;
        }
    }
}

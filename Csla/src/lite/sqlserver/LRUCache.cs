/*
 * Least-recently-used cache: a dictionary maps each key to a node of a linked list kept
 * most-recent first, so Put and Get move entries to the front and eviction takes from the back.
 */
using System.Collections.Generic;
using System.Linq;

namespace lite.sqlserver
{
    public class LRUCache<T>
    {
        Dictionary<string, LinkedListNode<T>> dict;
        LinkedList<T> list;
        int size = 0;
        public LRUCache(int sz)
        {
            // Capacities below 10 are raised to 10, here and in the Size setter.
            size = sz < 10 ? 10 : sz;
            dict = new Dictionary<string, LinkedListNode<T>>(size);
            list = new LinkedList<T>();
        }
        public int Size {
            get {
                return size;
            }
            set {
                size = value < 10 ? 10 : value;
            }
        }
        public void Put(string key, T item)
        {
            LinkedListNode<T> node;
            if (dict.TryGetValue(key, out node))
            {
                list.Remove(node);
                // An existing key gets a fresh node at the front instead of reusing the old one;
                // the list length is unchanged, so no eviction is needed.
                node = new LinkedListNode<T>(item);
                dict[key] = node;
                list.AddFirst(node);
            }
            else
            {
                // Evicts until there is room, so after Size shrinks below Count the cache comes
                // back down to Size.
                while (list.Count >= size)
                {
                    LinkedListNode<T> last = list.Last;
                    list.RemoveLast();
                    // Finding the evicted key takes a linear scan of the dictionary by node
                    // reference.
                    string staleKey = dict.FirstOrDefault(p => p.Value == last).Key;
                    if (staleKey != null)
                        dict.Remove(staleKey);
                }
                node = new LinkedListNode<T>(item);
                dict[key] = node;
                list.AddFirst(node);
            }
        }
        public T Get(string key)
        {
            LinkedListNode<T> node;
            if (dict.TryGetValue(key, out node))
            {
                list.Remove(node);
                list.AddFirst(node);                
                return node.Value;
            }
            // A miss returns default(T), so it cannot be told apart from a stored default value.
            return default(T);
        }
    }
}

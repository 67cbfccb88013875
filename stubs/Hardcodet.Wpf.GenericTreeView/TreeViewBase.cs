// Stand-in for Hardcodet.Wpf.GenericTreeView: a control that shows a tree of data items, making
// each item's children when its node is first expanded, written from MultiObjectTreeView's use.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Hardcodet.Wpf.GenericTreeView
{
    public class RoutedTreeItemEventArgs<T> : RoutedEventArgs where T : class
    {
        public RoutedTreeItemEventArgs(T newItem, T oldItem)
        {
            NewItem = newItem;
            OldItem = oldItem;
        }

        public T NewItem { get; private set; }

        public T OldItem { get; private set; }
    }

    public abstract class TreeViewBase<T> : UserControl where T : class
    {
        /// <summary>
        /// Stands in a node whose children were not made yet, so the node can be expanded.
        /// </summary>
        private static readonly object Placeholder = new object();

        private TreeView _tree;
        private IEnumerable<T> _items;

        protected TreeViewBase()
        {
            Tree = CreateTreeView();
        }

        /// <summary>
        /// When set, the keys of the expanded nodes are expanded again after Items is replaced.
        /// </summary>
        public bool PreserveLayoutOnRefresh { get; set; }

        /// <summary>
        /// When set, a node whose child collection notifies changes is rebuilt on each change.
        /// </summary>
        public bool ObserveChildItems { get; set; }

        public event RoutedPropertyChangedEventHandler<object> SelectedItemChanged;

        /// <summary>
        /// The tree view that shows the nodes; it is this control's content.
        /// </summary>
        public TreeView Tree
        {
            get { return _tree; }
            set
            {
                if (_tree != null) _tree.SelectedItemChanged -= Tree_SelectedItemChanged;
                _tree = value;
                _tree.SelectedItemChanged += Tree_SelectedItemChanged;
                Content = _tree;
                Refresh();
            }
        }

        /// <summary>
        /// The root items; a collection that notifies changes keeps the roots in step.
        /// </summary>
        public IEnumerable<T> Items
        {
            get { return _items; }
            set
            {
                var old = _items as INotifyCollectionChanged;
                if (old != null) old.CollectionChanged -= Items_CollectionChanged;
                _items = value;
                var observed = _items as INotifyCollectionChanged;
                if (observed != null) observed.CollectionChanged += Items_CollectionChanged;
                Refresh();
            }
        }

        public virtual T SelectedItem
        {
            get
            {
                var node = _tree.SelectedItem as TreeViewItem;
                return node == null ? null : node.Header as T;
            }
            set
            {
                if (value == null)
                {
                    var selected = _tree.SelectedItem as TreeViewItem;
                    if (selected != null) selected.IsSelected = false;
                    return;
                }
                var node = EnsureNodeIsVisible(value);
                if (node != null) node.IsSelected = true;
            }
        }

        public abstract string GetItemKey(T item);

        public abstract ICollection<T> GetChildItems(T parent);

        public abstract T GetParentItem(T item);

        protected virtual bool HasChildItems(T parent)
        {
            return GetChildItems(parent).Count > 0;
        }

        protected virtual TreeView CreateTreeView()
        {
            return new TreeView();
        }

        protected virtual TreeViewItem CreateTreeViewItem(T item)
        {
            return new TreeViewItem();
        }

        /// <summary>
        /// Makes the node's children the first time it is expanded.
        /// </summary>
        protected virtual void OnNodeExpanded(TreeViewItem treeNode)
        {
            if (treeNode.Items.Count == 1 && treeNode.Items[0] == Placeholder)
            {
                treeNode.Items.Clear();
                var children = GetChildItems((T)treeNode.Header);
                foreach (var child in children)
                    treeNode.Items.Add(CreateNode(child));
                var observed = children as INotifyCollectionChanged;
                if (ObserveChildItems && observed != null)
                    observed.CollectionChanged += (s, e) => { OnNodeCollapsed(treeNode); OnNodeExpanded(treeNode); };
            }
        }

        /// <summary>
        /// Drops the node's children, so the next expansion makes them again.
        /// </summary>
        protected virtual void OnNodeCollapsed(TreeViewItem treeNode)
        {
            treeNode.Items.Clear();
            if (HasChildItems((T)treeNode.Header)) treeNode.Items.Add(Placeholder);
        }

        protected virtual void OnSelectedItemChanged(RoutedTreeItemEventArgs<T> e)
        {
            var handler = SelectedItemChanged;
            if (handler != null) handler(this, new RoutedPropertyChangedEventArgs<object>(e.OldItem, e.NewItem));
        }

        /// <summary>
        /// Expands the item's ancestors, from its root down, and returns its node.
        /// </summary>
        protected virtual TreeViewItem EnsureNodeIsVisible(T item)
        {
            var parent = GetParentItem(item);
            ItemsControl container = parent == null ? (ItemsControl)_tree : EnsureNodeIsVisible(parent);
            if (container == null) return null;
            var parentNode = container as TreeViewItem;
            if (parentNode != null)
            {
                parentNode.IsExpanded = true;
                OnNodeExpanded(parentNode);
            }
            string key = GetItemKey(item);
            return container.Items.OfType<TreeViewItem>().FirstOrDefault(n => GetItemKey((T)n.Header) == key);
        }

        public void ExpandAll()
        {
            ExpandAll(_tree.Items);
        }

        private void ExpandAll(ItemCollection nodes)
        {
            foreach (var node in nodes.OfType<TreeViewItem>().ToList())
            {
                node.IsExpanded = true;
                OnNodeExpanded(node);
                ExpandAll(node.Items);
            }
        }

        private TreeViewItem CreateNode(T item)
        {
            var node = CreateTreeViewItem(item);
            node.Header = item;
            if (HasChildItems(item)) node.Items.Add(Placeholder);
            node.Expanded += (s, e) => { if (e.OriginalSource == node) OnNodeExpanded(node); };
            node.Collapsed += (s, e) => { if (e.OriginalSource == node) OnNodeCollapsed(node); };
            return node;
        }

        private void Refresh()
        {
            if (_tree == null) return;
            var expanded = PreserveLayoutOnRefresh ? ExpandedKeys(_tree.Items) : new List<string>();
            _tree.Items.Clear();
            if (_items == null) return;
            foreach (var item in _items)
                _tree.Items.Add(CreateNode(item));
            foreach (var key in expanded)
            {
                var node = FindNode(_tree.Items, key);
                if (node != null) node.IsExpanded = true;
            }
        }

        private List<string> ExpandedKeys(ItemCollection nodes)
        {
            var keys = new List<string>();
            foreach (var node in nodes.OfType<TreeViewItem>().Where(n => n.IsExpanded))
            {
                keys.Add(GetItemKey((T)node.Header));
                keys.AddRange(ExpandedKeys(node.Items));
            }
            return keys;
        }

        private TreeViewItem FindNode(ItemCollection nodes, string key)
        {
            foreach (var node in nodes.OfType<TreeViewItem>())
            {
                if (GetItemKey((T)node.Header) == key) return node;
                var found = FindNode(node.Items, key);
                if (found != null) return found;
            }
            return null;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    int index = e.NewStartingIndex;
                    foreach (T item in e.NewItems)
                        _tree.Items.Insert(index < 0 ? _tree.Items.Count : index++, CreateNode(item));
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (T item in e.OldItems)
                    {
                        var node = _tree.Items.OfType<TreeViewItem>().FirstOrDefault(n => n.Header == item);
                        if (node != null) _tree.Items.Remove(node);
                    }
                    break;
                default:
                    Refresh();
                    break;
            }
        }

        private void Tree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var newNode = e.NewValue as TreeViewItem;
            var oldNode = e.OldValue as TreeViewItem;
            OnSelectedItemChanged(new RoutedTreeItemEventArgs<T>(newNode == null ? null : newNode.Header as T, oldNode == null ? null : oldNode.Header as T));
        }
    }
}

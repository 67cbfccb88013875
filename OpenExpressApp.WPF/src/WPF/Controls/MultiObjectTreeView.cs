/*
 * Shows business objects in a multi-column tree, building its root list from a flat ItemsSource.
 * Objects implementing ITreeNode are linked by matching Pid to Id inside that set, and objects of
 * any type can also supply children through a tree-child property reported by ApplicationModel.
 * Every view item created is cached by the object's tree id, and most lookups, including loading a
 * node on demand by loading and re-expanding its parents, go through that cache. A multi-selection
 * list with Ctrl and Shift handling and custom highlight colours runs beside the base class's
 * single SelectedItem.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using OpenExpressApp.Module.WPF;
using OpenExpressApp.Module.WPF.Controls;
using Ricciolo.Controls;
using Hardcodet.Wpf.GenericTreeView;
using Csla.Core;
using System.Windows.Controls.Primitives;
using Csla;

namespace OpenExpressApp.WPF.Controls
{
    public partial class MultiObjectTreeView : TreeViewBase<BusinessBase>, ISelectableListControl
    {
        #region 构造函数
        /// <summary>
        /// Roots is bound, empty, before ItemsSource is set. BindData clears _objectItems, so the
        /// dictionary has to exist before that call.
        /// </summary>
        public MultiObjectTreeView()
        {
            base.Tree = new TreeListView();
            _rootIsTree = true;
            _objectItems = new Dictionary<object, TreeListViewItem>();
            this.SetValue(KeyboardNavigation.TabNavigationProperty, KeyboardNavigationMode.Contained);
            BindData(null);
            _lazyTreeNodeRelation = true;
            PreserveLayoutOnRefresh = false;
            ObserveChildItems = false;
        }
        #endregion 构造函数

        #region 属性及方法

        private bool _isReadOnly;

        /// <summary>
        /// Parent id the current roots hang from. Null means roots are the items whose parent is
        /// missing from ItemsSource. GetParentItem stops climbing at items whose Pid equals this
        /// value.
        /// </summary>
        private object _rootPid;

        /// <summary>
        /// 控制，树型结果集中元素是否要按树型方式展现
        /// </summary>
        private bool _rootIsTree;

        /// <summary>
        /// An entry exists only after CreateTreeViewItem ran for that object; keys come from
        /// GetTreeId.
        /// </summary>
        public Dictionary<object, TreeListViewItem> ObjectItems
        {
            get { return _objectItems; }
        }

        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
            }
        }

        /// <summary>
        /// 是否采用懒惰的方式来建立节点间的父子关系
        /// </summary>
        private bool _lazyTreeNodeRelation;

        /// <summary>
        /// Flat result set; for tree data it holds the nodes of every level, not only the roots.
        /// </summary>
        private IList _itemsSource;

        private Dictionary<object, TreeListViewItem> _objectItems;
        public TreeListView Tree
        {
            get { return (TreeListView)base.Tree; }
        }

        public IList ItemsSource
        {
            get { return _itemsSource; }
            // Every assignment rebinds with a null root Pid, which drops cached view items and the
            // multi-selection.
            set
            {
                _itemsSource = value;
                BindData(null);
            }
        }

        /// <summary>
        /// The first item's type stands for the whole set; the checks below treat only objects of
        /// exactly this type as members of the flat tree. Null when ItemsSource is null or empty.
        /// </summary>
        private Type RootType
        {
            get
            {
                if (_itemsSource != null && _itemsSource.Count > 0)
                {
                    return _itemsSource[0].GetType();
                }
                return null;
            }
        }

        /// <summary>
        /// Rebuilds Roots from ItemsSource. With a null rootPid an item is a root when no item in
        /// the set has an Id equal to its Pid: A(Id 1, Pid null), B(Id 2, Pid 1) and C(Id 3, Pid 9)
        /// give roots A and C. With a rootPid, only items whose Pid equals it become roots.
        /// Non-tree items all become roots.
        /// </summary>
        public void BindData(object rootPid)
        {
            _rootPid = rootPid;
            _objectItems.Clear();
            ObservableCollection<BusinessBase> roots = new ObservableCollection<BusinessBase>();
            _selectedItems.Clear();
            if (_itemsSource != null)
            {
                if (_itemsSource.Count > 0)
                {
                    // Recomputed only for a non-empty set; an empty set keeps the previous
                    // _rootIsTree.
                    _rootIsTree = typeof(ITreeNode).IsAssignableFrom(RootType);
                }
                // Every item is cast to BusinessBase.
                foreach (BusinessBase item in _itemsSource)
                {
                    if (_rootIsTree)
                    {
                        ITreeNode node = item as ITreeNode;
                        //如果当前元素的父结点不在根结果集中，那就应该显示在根部
                        if (null == rootPid)
                        {
                            // Compares each item against the whole set, so the work grows with the
                            // square of the item count.
                            if (_itemsSource.OfType<ITreeNode>().All(n => !object.Equals(node.Pid, n.Id)))
                            {
                                roots.Add(item);
                            }
                        }
                        else if (object.Equals(rootPid, node.Pid))
                        {
                            roots.Add(item);
                        }
                    }
                    else // 非树型结构的对象，全部添加到根部
                    {
                        roots.Add(item);
                    }
                }
            }

            //为了使数据绑定能够触发CollectionChanged事件，所以得换这个属性值
            Roots = roots;
        }
        #region 带过滤功能的子节点提取
        private IChildrenFilter _childrenFilter;
        /// <summary>
        /// When set, GetChildItems returns only children for which CouldShow is true; root
        /// selection in BindData does not consult it.
        /// </summary>
        public IChildrenFilter ChildrenFilter
        {
            get
            {
                return _childrenFilter;
            }
            set
            {
                _childrenFilter = value;
            }
        }
        #endregion 获取子节点


        #endregion

        #region ITreeListView 成员

        /// <summary>
        /// The key is the tree id as text, e.g. an Id of 7 gives "7".
        /// </summary>
        public override string GetItemKey(BusinessBase item)
        {
            return GetTreeId(item).ToString();
        }

        /// <summary>
        /// Concatenates two sources, each passed through ChildrenFilter: first the ItemsSource
        /// items whose Pid equals the parent's Id (only for flat-tree parents of RootType), then
        /// the objects in the type's tree-child list when ApplicationModel reports such a property.
        /// </summary>
        public override ICollection<BusinessBase> GetChildItems(BusinessBase parent)
        {
            ICollection<BusinessBase> items = new List<BusinessBase>();
            //从按树结构设置的数据中取得子节点
            if (_rootIsTree && parent.GetType() == RootType)
            {
                foreach (ITreeNode node in GetChildrenNodes(parent as ITreeNode))
                {
                    BusinessBase model = (BusinessBase)node;
                    if (_childrenFilter == null || _childrenFilter.CouldShow(model))
                    {
                        items.Add(model);
                    }
                }
            }

            //从自定义属性中提取子节点
            PropertyInfo childProperty = ApplicationModel.GetBusinessObjectInfo(parent.GetType()).TreeChildPropertyInfo;
            if (null != childProperty)
            {
                IList childList = childProperty.GetValue(parent, null) as IList;
                if (childList.Count > 0)
                {
                    foreach (object node in childList)
                    {
                        BusinessBase model = (BusinessBase)node;
                        if (_childrenFilter == null || _childrenFilter.CouldShow(model))
                        {
                            items.Add(model);
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Only flat-tree items get a parent: the ItemsSource item whose Id equals their Pid. Items
        /// whose Pid equals _rootPid are roots and return null, as do objects of other types and
        /// child-list objects. A missing item throws.
        /// </summary>
        public override BusinessBase GetParentItem(BusinessBase item)
        {
            if (item == null) throw new ArgumentNullException("item");
            //如果是按树结构设置的对象，并且父结点Id不是根节点设置的父结点Id
            if (_rootIsTree && item.GetType() == RootType && !object.Equals((item as ITreeNode).Pid, _rootPid))
            {
                return GetParentNode(item as ITreeNode) as BusinessBase;
            }
            return null;
        }


        /// <summary>
        /// Determines whether the specified object has child nodes.
        /// </summary>
        /// <param name="parent">a node within the node hierarchy.</param>
        /// <returns>true if the node has child nodes.</returns>
        protected override bool HasChildItems(BusinessBase parent)
        {
            //如果是树结构设置的对象
            if (_rootIsTree && parent.GetType() == RootType)
            {
                // True as soon as any ItemsSource item names this id as its Pid; otherwise the
                // check falls through to the child property. The loop casts every item to
                // ITreeNode.
                object id = GetTreeId(parent);
                foreach (ITreeNode node in _itemsSource)
                {
                    if (object.Equals(node.Pid, id))
                    {
                        return true;
                    }
                }
            }
            PropertyInfo childProperty = ApplicationModel.GetBusinessObjectInfo(parent.GetType()).TreeChildPropertyInfo;
            if (childProperty != null)
            {
                // Reports children when the tree-child list is non-empty; filtering is not applied
                // here.
                return (childProperty.GetValue(parent, null) as IList).Count > 0;
            }
            return false;
        }

        /// <summary>
        /// With lazy relations on, the first expansion of a flat-tree node whose ChildrenNodes is
        /// still empty sets ParentNode on every ItemsSource item pointing at it. After that, the
        /// base class handles the expansion.
        /// </summary>
        protected override void OnNodeExpanded(TreeViewItem treeNode)
        {
            if (_rootIsTree && treeNode.Header.GetType() == RootType)
            {

                //如果没加载下级节点，又允许懒惰的方式来设定节点间关系
                if (_lazyTreeNodeRelation && treeNode.HasItems && (treeNode.Header as ITreeNode).ChildrenNodes.Count == 0)
                {
                    foreach (ITreeNode item in _itemsSource)
                    {
                        object pid = item.Pid;
                        // Items with a null Pid are skipped, so roots are never attached to
                        // anything.
                        if (pid != null && object.Equals(pid, (treeNode.Header as ITreeNode).Id))
                        {
                            item.ParentNode = treeNode.Header as ITreeNode;
                        }
                    }
                }
            }
            base.OnNodeExpanded(treeNode);
        }

        /// <summary>
        /// Registers every created view item in _objectItems under the object's tree id, replacing
        /// any earlier entry for that id. The background colour comes from the object's type.
        /// </summary>
        protected override TreeViewItem CreateTreeViewItem(BusinessBase item)
        {
            TreeListViewItem node = new TreeListViewItem();
            node.TreeView = this;
            Color backGroundColor = ApplicationModel.GetBusinessObjectInfo(item.GetType()).BackgroundColor;
            node.Background = new SolidColorBrush(backGroundColor);
            node.DataContext = item;
            _objectItems[GetTreeId(item)] = node;
            return node;
        }

        protected override TreeView CreateTreeView()
        {
            return new TreeListView();
        }

        /// <summary>
        /// 确保<paramref name="item"/>所在的节点加载完成，像懒加载模式。但加载确保加载的结果集由事先确定的（上层调用者，确保查询条件全覆盖）。
        /// 并将它在根结果集中
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        protected override TreeViewItem EnsureNodeIsVisible(BusinessBase item)
        {
            //没有加载过时，加载item所在根节点结果集中对应的那个节点，其它节点不加载，而节点以下的所有节点如果展开时会加载（调用OnNodeExpanded），
            if (item is ITreeNode)
            {
                // Ancestors are loaded first so the base class can locate the item's view item.
                EnsureNodeLoaded(item);

                return base.EnsureNodeIsVisible(item);
            }

            // For child-list objects, the item is searched among the children of every cached view
            // item by tree id. Null is returned when no view item matches.
            object itemKey = GetTreeId(item);
            EnsureNodeLoaded(item);

            //根节点作为展示那种，它的子节点是一级一级的展示过来的
            foreach (TreeListViewItem parentNode in _objectItems.Values)
            {
                foreach (TreeViewItem node in parentNode.Items)
                {
                    if (node.Header != null)
                    {
                        object nodeData = GetTreeId(node.Header as BusinessBase);
                        if (object.Equals(itemKey, nodeData))
                        {
                            return node;
                        }
                    }
                }
            }
            return null;

        }


        #endregion

        #region 根结点

        /// <summary>
        /// 根节点集合
        /// </summary>
        public ObservableCollection<BusinessBase> Roots
        {
            // Roots is the base Items collection viewed as an ObservableCollection.
            get
            {
                return base.Items as ObservableCollection<BusinessBase>;
            }
            // Moves the CollectionChanged handler from the old collection to the new one, so only
            // removals from the current roots reach RemoveNode.
            private set
            {
                ObservableCollection<BusinessBase> roots = Roots;
                if (roots != null)
                {
                    roots.CollectionChanged -= Items_CollectionChanged;
                }

                base.Items = value;

                if (value != null)
                {
                    value.CollectionChanged += Items_CollectionChanged;
                }
            }
        }
        #endregion

        #region 删除完全对应于结果集中的节点集合

        /// <summary>
        /// Detaches the view item from its parent, or for a root removes the data from Roots. Does
        /// nothing when no view item was ever created for the item. The item also leaves the
        /// selection list.
        /// </summary>
        public void RemoveNode(BusinessBase item)
        {
            TreeListViewItem node = null;
            //首先在当前展开节点对象中找
            object itemKey = GetTreeId(item);

            // An object without a cached view item is left untouched, including in the selection
            // list.
            if (_objectItems.TryGetValue(itemKey, out node))
            {
                if (node.Parent is TreeViewItem)
                {
                    (node.Parent as TreeViewItem).Items.Remove(node);
                }
                else
                {
                    // The flag keeps this removal from re-entering RemoveNode through
                    // Items_CollectionChanged.
                    _ignoreItems_CollectionChanged = true;
                    Roots.Remove(item);
                    _ignoreItems_CollectionChanged = false;
                }
                _objectItems.Remove(itemKey);
                _selectedItems.Remove(item);
            }
        }

        private bool _ignoreItems_CollectionChanged;
        #endregion

        #region 展开

        /// <summary>
        /// Removals made on Roots by other code are routed through RemoveNode, so the cache and the
        /// selection follow; other actions are ignored.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (!_ignoreItems_CollectionChanged)
            {
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (BusinessBase item in e.OldItems)
                    {
                        RemoveNode(item);
                    }
                }
            }
        }
        #endregion

        #region 选择元素
        /// <summary>
        /// 根据给定的数据对象得到树结构对应的视图对象
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public TreeListViewItem GetItemByData(BusinessBase item)
        {
            // Null when no view item has been created for the object yet.
            TreeListViewItem node = null;

            _objectItems.TryGetValue(GetTreeId(item), out node);
            return node;
        }

        /// <summary>
        /// 确保相应于<paramref name="nodeData"/>的节点被加载
        /// </summary>
        /// <param name="nodeData"></param>
        public void EnsureNodeLoaded(BusinessBase nodeData)
        {
            if (nodeData == null) throw new ArgumentNullException("nodeData");

            object itemKey = GetTreeId(nodeData);
            //如果对象已经加载到内存中，则直接返回
            if (!_objectItems.ContainsKey(itemKey))
            {
                BusinessBase parentModel = null;
                //从结果集中都到对应的数据对象
                if (nodeData is ITreeNode)
                {
                    object relKey = (nodeData as ITreeNode).Pid;
                    if (relKey != null)
                    {
                        foreach (BusinessBase itemAsTree in _itemsSource)
                        {
                            if (object.Equals(GetTreeId(itemAsTree), relKey))
                            {
                                parentModel = itemAsTree;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // The child property of RootType is used for every root, so this branch
                    // expects the set to have a single type.
                    PropertyInfo childInfo = ApplicationModel.GetBusinessObjectInfo(RootType).TreeChildPropertyInfo;
                    foreach (BusinessBase root in _itemsSource)
                    {
                        IList nodeList = childInfo.GetValue(root, null) as IList;
                        if (nodeList != null)
                        {
                            foreach (BusinessBase node in nodeList)
                            {
                                object id = GetTreeId(node);
                                if (object.Equals(id, itemKey))
                                {
                                    parentModel = root;
                                    break;
                                }
                            }
                            if (parentModel != null)
                            {
                                break;
                            }
                        }
                    }
                }
                //如果不存在父节点，则相应节点是根节点
                if (parentModel != null)
                {
                    //假定对象不存在多个父亲情况
                    EnsureNodeLoaded(parentModel);

                    //以便下面Expend再次展开该节点
                    TreeListViewItem treeParentNode = null;
                    // Calls the collapse handler and then the expand handler on the parent's view
                    // item, so the base class processes its children again.
                    if (_objectItems.TryGetValue(GetTreeId(parentModel), out treeParentNode))
                    {
                        OnNodeCollapsed(treeParentNode);
                        OnNodeExpanded(treeParentNode);
                    }
                }
                else
                {
                    //没有父引用，说明在根节点内
                    ObservableCollection<BusinessBase> roots = Roots;
                    //现在没有加载
                    if (roots.Count == 0)
                    {
                        // An empty Roots takes the object as its first root.
                        roots.Add(nodeData);
                    }
                    else if (!roots.Contains(nodeData))
                    {
                        throw new NotImplementedException("根节点中没有nodeData，这种情况暂时没有处理。");
                    }
                }
            }
        }

        /// <summary>
        /// 选择<paramref name="node"/>
        /// </summary>
        /// <param name="node"></param>
        public void Expand(BusinessBase node)
        {
            // Expands the whole subtree.
            Expand(node, true);
        }

        /// <summary>
        /// 选择<paramref name="node"/>
        /// </summary>
        /// <param name="node"></param>
        /// <param name="recur"></param>
        public void Expand(BusinessBase node, bool recur)
        {
            // Loads the node, then switches IsExpanded off and on so the expansion runs even if
            // the node is already open. While the flag is set, SelectedItem assignments made
            // during the toggle are dropped. With recur, it descends into every child view item
            // whose data has children.
            EnsureNodeLoaded(node);
            TreeListViewItem nodeItem = null;
            if (_objectItems.TryGetValue(GetTreeId(node), out nodeItem))
            {
                _ignoreSelectedItemSet = true;
                nodeItem.IsExpanded = false;
                nodeItem.IsExpanded = true;
                _ignoreSelectedItemSet = false;

                if (recur)
                {
                    BusinessBase child;
                    foreach (TreeViewItem item in nodeItem.Items)
                    {
                        child = item.Header as BusinessBase;
                        if (HasChildItems(child))
                        {
                            Expand(child, recur);
                        }
                    }
                }
            }
        }
        #endregion


        #region single selection

        private bool _ignoreSelectedItemSet;

        /// <summary>
        /// Setting a value loads its node first so the base class can select a view item. While
        /// _ignoreSelectedItemSet is true, every assignment, null included, is discarded.
        /// </summary>
        public override BusinessBase SelectedItem
        {
            get
            {
                return base.SelectedItem;
            }
            set
            {
                if (!_ignoreSelectedItemSet)
                {
                    if (value != null)
                    {
                        EnsureNodeLoaded(value);
                    }
                    base.SelectedItem = value;
                }
            }
        }

        #endregion

        #region union selection
        /// <summary>
        /// Data objects in the multi-selection, in selection order; the last one becomes the Shift
        /// range anchor.
        /// </summary>
        private List<BusinessBase> _selectedItems = new List<BusinessBase>();
        /// <summary>
        /// View item captured as the range anchor when Shift goes down; null when nothing was
        /// selected.
        /// </summary>
        TreeListViewItem _shiftStart;


        private void OnShiftKeyDown()
        {
            if (_selectedItems.Count > 0)
            {
                BusinessBase nodeData = _selectedItems[_selectedItems.Count - 1];
                // The dictionary indexer requires the last selected object to have a view item.
                _shiftStart = _objectItems[GetTreeId(nodeData)];
            }
            else
            {
                _shiftStart = null;
            }
        }


        public ReadOnlyCollection<BusinessBase> SelectedItems
        {
            get
            {
                // Each call wraps the live list, so the wrapper reflects later selection changes.
                return new ReadOnlyCollection<BusinessBase>(_selectedItems);
            }
        }

        private bool CtrlPressed
        {
            get { return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl); }
        }

        private bool ShiftPressed
        {
            get { return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift); }
        }

        /// <summary>
        /// Select all items in the tree.
        /// </summary>
        internal void SelectAll()
        {
            // The lookup below requires every ItemsSource object to have a view item. Only
            // ItemsSource objects are selected, not child-list objects.
            ExpandAll();
            _selectedItems.Clear();
            TreeListViewItem viewItem;
            foreach (BusinessBase nodeData in _itemsSource)
            {
                viewItem = _objectItems[GetTreeId(nodeData)];
                SetItemSelected(viewItem);
            }
        }

        public void DeSelect(TreeViewItem treeViewItem)
        {
            if (null == treeViewItem) throw new ArgumentNullException("treeViewItem");
            SetItemDeSelected(treeViewItem);
        }

        #region 选择点击的项目
        /// <summary>
        /// Applies the change to the multi-selection. Ctrl adds the item; otherwise the item
        /// replaces the selection. With Shift held and an anchor captured, every sibling between
        /// anchor and item, inclusive, is added too. Siblings are the anchor parent's items, or the
        /// view items of Roots for a root anchor. Example: anchor at index 4 and click at index 1
        /// select indices 1 to 4.
        /// </summary>
        protected override void OnSelectedItemChanged(RoutedTreeItemEventArgs<BusinessBase> e)
        {
            if (e.NewItem == null)
            {
                return;
            }

            TreeListViewItem item = null;
            _objectItems.TryGetValue(GetTreeId(e.NewItem), out item);
            // Records the view item in _mouseSelects once, with value 0.
            if (item != null && !_mouseSelects.ContainsKey(item))
            {
                _mouseSelects.Add(item, 0);
            }

            bool multiSelect = CtrlPressed;
            Select(item, multiSelect);

            if (ShiftPressed && _shiftStart != null)
            {
                TreeListViewItem shiftParent = _shiftStart.Parent as TreeListViewItem;
                IList children = shiftParent == null ? Roots.Select(m => GetItemByData(m)).ToArray() : shiftParent.Items;
                int start = children.IndexOf(_shiftStart);
                int end = children.IndexOf(item);

                int tempStart = start < end ? start : end;
                int tempEnd = start < end ? end : start;
                // Returns without calling the base handler when either end is not among those
                // siblings, for example when anchor and item have different parents.
                if (tempStart == -1) return;
                for (int i = tempStart; i <= tempEnd; i++)
                {
                    Select(children[i] as TreeListViewItem, true);
                }
            }

            base.OnSelectedItemChanged(e);

        }

        /// <summary>
        /// A null view item changes nothing. Without multiSelect the list is cleared first, walking
        /// backwards because SetItemDeSelected removes from the same list. Objects that lost their
        /// view item are simply dropped.
        /// </summary>
        private void Select(TreeViewItem treeViewItem, bool multiSelect)
        {
            if (treeViewItem == null)
            {
                return;
            }

            if (!multiSelect)
            {
                for (int index = _selectedItems.Count - 1; index >= 0; index--)
                {
                    BusinessBase nodeData = _selectedItems[index];
                    object key = GetTreeId(nodeData);
                    TreeListViewItem item = null;
                    if (_objectItems.TryGetValue(key, out item))
                    {
                        SetItemDeSelected(item);
                    }
                    else
                    {
                        _selectedItems.Remove(nodeData);
                    }
                }
            }

            SetItemSelected(treeViewItem);

        }

        private void SetItemDeSelected(TreeViewItem treeViewItem)
        {
            // Restores the type's background colour and black text.
            Color backGroundColor = ApplicationModel.GetBusinessObjectInfo(treeViewItem.Header.GetType()).BackgroundColor;

            treeViewItem.Background = new SolidColorBrush(backGroundColor);
            treeViewItem.Foreground = Brushes.Black;

            _selectedItems.Remove(treeViewItem.DataContext as BusinessBase);
        }

        private void SetItemSelected(TreeViewItem treeViewItem)
        {
            // An object already selected is not highlighted or added a second time.
            if (!_selectedItems.Contains(treeViewItem.DataContext as BusinessBase))
            {
                treeViewItem.Background = new SolidColorBrush(Color.FromArgb(255, 186, 221, 233));
                treeViewItem.Foreground = Brushes.White;

                _selectedItems.Add(treeViewItem.DataContext as BusinessBase);
            }
        }
        #endregion

        #region key navigation

        /// <summary>
        /// Only Tab and Shift have behaviour here; the arrow, Enter, Home/End and Page handlers
        /// leave e unhandled, so those keys reach the base class.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Tab:
                    OnTabKeyDown(e);
                    break;
                case Key.Return:
                    OnEnterKeyDown(e);
                    break;
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    OnArrowKeyDown(e);
                    break;
                case Key.LeftShift:
                case Key.RightShift:
                    OnShiftKeyDown();
                    break;
                case Key.End:
                case Key.Home:
                    OnHomeOrEndKeyDown(e);
                    break;
                case Key.PageDown:
                case Key.PageUp:
                    OnPageUpOrDownKeyDown(e);
                    break;
            }

            if (!e.Handled)
            {
                base.OnKeyDown(e);
            }
        }

        private void OnPageUpOrDownKeyDown(KeyEventArgs e)
        {
        }

        private void OnHomeOrEndKeyDown(KeyEventArgs e)
        {
        }

        private void OnArrowKeyDown(KeyEventArgs e)
        {
        }

        private void OnEnterKeyDown(KeyEventArgs e)
        {
        }

        private void OnTabKeyDown(KeyEventArgs e)
        {
            // Shift+Tab moves backwards and Tab moves forwards. Wrapped with the Contained tab
            // mode set in the constructor keeps focus cycling inside the control.
            bool shift = (e.KeyboardDevice.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift;
            UIElement element = e.OriginalSource as UIElement;

            if (element != null)
            {
                // Marked handled so the base class does not move focus a second time.
                e.Handled = true;
                FocusNavigationDirection direction = shift ? FocusNavigationDirection.Previous : FocusNavigationDirection.Next;
                TraversalRequest request = new TraversalRequest(direction);
                request.Wrapped = true;
                element.MoveFocus(request);
            }
        }
        #endregion

        #region 鼠标点击
        /// <summary>
        /// View items reached through selection changes; the stored value is always 0 here.
        /// </summary>
        private Dictionary<TreeListViewItem, Int32> _mouseSelects = new Dictionary<TreeListViewItem, int>();

        internal Dictionary<TreeListViewItem, Int32> MouseSelects
        {
            get
            {
                return _mouseSelects;
            }
        }

        /// <summary>
        /// A left press without Ctrl resets the record once it holds more than one entry.
        /// </summary>
        protected override void OnPreviewMouseDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseDown(e);
            //如果不是ctrl+鼠标左键
            if (!CtrlPressed && e.LeftButton == MouseButtonState.Pressed)
            {
                if (_mouseSelects.Count > 1)
                {
                    _mouseSelects.Clear();
                }
            }
        }
        #endregion

        #endregion union selection

        #region copy&paste

        #region 提取节点的子节点

        private IList<ITreeNode> GetChildrenNodes(ITreeNode node)
        {
            // An empty array is returned when there is no source.
            if (_itemsSource == null) return new ITreeNode[0];
            // Uses node.Id.Equals, so node.Id must not be null.
            return _itemsSource.OfType<ITreeNode>().Where(n => node.Id.Equals(n.Pid)).ToList();
        }
        #endregion


        #region 根据ID找到对应的对象

        /// <summary>
        /// ITreeNode objects use their Id. Other objects read the value named Id through
        /// GetPropertyValue. A null model throws.
        /// </summary>
        public static object GetTreeId(BusinessBase model)
        {
            if (model == null) throw new ArgumentNullException("model");
            if (model is ITreeNode)
            {
                return (model as ITreeNode).Id;
            }
            else
            {
                return model.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// Returns the first ItemsSource item whose Id equals the node's Pid, or null when none
        /// does.
        /// </summary>
        private ITreeNode GetParentNode(ITreeNode node)
        {
            object pid = node.Pid;
            return _itemsSource.OfType<ITreeNode>().FirstOrDefault(n => n.Id.Equals(pid));
        }
        #endregion
        #endregion
    }
}

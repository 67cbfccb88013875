/*
 * Gives a list view its on-screen control. ListEditor builds that control once, through
 * CreateControl, the first time Control is read. Its subclasses handle the current object, the
 * selection and new data. TreeEditor fills a MultiObjectTreeView with columns from EditorFactory
 * and passes selection changes and double clicks back to the view, which acts as IEventListener.
 * TreeColumn gives each column its cell template: a bound TextBlock for read-only views, or an
 * empty host that gets an editing element when the cell loads. TreeEditor's other members use
 * _tree, so Control must be read before any of them.
 */
using System;
using System.Collections;
using System.Windows;
using Csla.Core;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.WPF.Controls;

namespace OpenExpressApp.Module.WPF.Editors
{
    /// <summary>
    /// The control that shows a list view's data; made on first use.
    /// </summary>
    public abstract class ListEditor
    {
        /// <summary>
        /// Stays null until Control is first read, then holds the one control CreateControl made
        /// for every later read.
        /// </summary>
        private FrameworkElement _control;

        protected ListEditor(ListObjectView listview, Type boType)
        {
            View = listview;
            BOType = boType;
        }

        public ListObjectView View { get; private set; }

        public Type BOType { get; private set; }

        public bool IsReadOnly
        {
            // Read from the view each time, so a changed flag reaches the tree the next time
            // NotifyViewDataChanged copies it.
            get { return View.IsReadOnly; }
        }

        public FrameworkElement Control
        {
            get { return _control ?? (_control = CreateControl()); }
        }

        public abstract object CurrentObject { get; set; }

        public abstract IList SelectedObjects { get; }

        public abstract void NotifyViewDataChanged();

        public abstract void SelectAll();

        protected abstract FrameworkElement CreateControl();
    }

    /// <summary>
    /// Shows a tree of the list's objects in a MultiObjectTreeView, a column for each [ShowInList]
    /// property; objects with an IsSelected property get the selection column.
    /// </summary>
    public class TreeEditor : ListEditor
    {
        private MultiObjectTreeView _tree;

        public TreeEditor(ListObjectView listview, Type boType)
            : base(listview, boType)
        {
        }

        public override object CurrentObject
        {
            get { return _tree.SelectedItem; }
            // A value that is not a BusinessBase is passed on to the tree as null.
            set { _tree.SelectedItem = value as BusinessBase; }
        }

        public override IList SelectedObjects
        {
            // The selection comes back through ISelectableListControl as a read-only collection of
            // BusinessBase.
            get { return ((ISelectableListControl)_tree).SelectedItems; }
        }

        public override void NotifyViewDataChanged()
        {
            _tree.IsReadOnly = IsReadOnly;
            // Null Data, or Data that is not an IList, reaches the tree as a null ItemsSource.
            _tree.ItemsSource = ((IDataContext)View).Data as IList;
        }

        public override void SelectAll()
        {
            _tree.SelectAll();
        }

        public void BindData(object rootPid)
        {
            _tree.BindData(rootPid);
        }

        protected override FrameworkElement CreateControl()
        {
            _tree = new MultiObjectTreeView();
            // Adds one column per [ShowInList] property, in the order PropertiesWith gives them. A
            // bool or bool? property gets a BooleanTreeColumn; any other property gets a plain
            // TreeColumn.
            foreach (var property in ApplicationModel.GetBusinessObjectInfo(BOType).PropertiesWith<ShowInListAttribute>())
                _tree.Tree.Columns.Add(EditorFactory.CreateTreeColumn(property, View));
            ((ISelectableListControl)_tree).SelectionEnabled = BOType.GetProperty("IsSelected") != null;
            IEventListener listener = View;
            // Each selection change is wrapped again in a SelectedItemChangedEventArgs that
            // carries the new and old items, so the view sees its own event type.
            _tree.SelectedItemChanged += (sender, e) => listener.NotifySelectedItemChanged(sender, new SelectedItemChangedEventArgs(e.NewValue, e.OldValue));
            // Double clicks go to the view unchanged.
            _tree.MouseDoubleClick += (sender, e) => listener.NotifyMouseDoubleClick(sender, e);
            return _tree;
        }
    }
}

namespace OpenExpressApp.Module.WPF.Editors.TreeColumn
{
    using System.Windows.Controls;
    using System.Windows.Data;

    /// <summary>
    /// A column of a tree editor: a read-only view shows the cells the template makes, an
    /// editable one the editing element of each cell.
    /// </summary>
    public class TreeColumn : GridViewColumn
    {
        public TreeColumn(BusinessObjectPropertyInfo info, IListObjectView view)
        {
            PropertyInfo = info;
            View = view;
            Header = info.Label;
            var border = new FrameworkElementFactory(typeof(Border));
            // Every cell sits in a Border with Tree.ElementMargin, so read-only and editable
            // columns get the same spacing.
            border.SetValue(FrameworkElement.MarginProperty, Tree.ElementMargin);
            // The choice is made once, from the view's IsReadOnly at construction. Changing the
            // view's flag later does not rebuild this template.
            if (view.IsReadOnly)
            {
                border.AppendChild(GenerateElementFactoryInBorder());
            }
            else
            {
                var host = new FrameworkElementFactory(typeof(ContentControl));
                // A FrameworkElementFactory only describes the elements it will create. The live
                // element from GenerateElementInBorder is therefore put into each cell's host when
                // that host loads.
                host.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnCellLoaded));
                border.AppendChild(host);
            }
            CellTemplate = new DataTemplate { VisualTree = border };
        }

        public BusinessObjectPropertyInfo PropertyInfo { get; private set; }

        public IListObjectView View { get; private set; }

        /// <summary>
        /// The default editing element is a TextBox whose Text is bound, by property name, to the
        /// cell's data item, using TextBox.Text's default two-way binding.
        /// </summary>
        public virtual FrameworkElement GenerateEditingFrameworkElement()
        {
            var textBox = new TextBox();
            textBox.SetBinding(TextBox.TextProperty, new Binding(PropertyInfo.Name));
            return textBox;
        }

        protected virtual FrameworkElementFactory GenerateElementFactoryInBorder()
        {
            var factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.SetBinding(TextBlock.TextProperty, new Binding(PropertyInfo.Name));
            return factory;
        }

        /// <summary>
        /// Editable cells get their element from here. A subclass can override this method to show
        /// something other than what GenerateEditingFrameworkElement makes.
        /// </summary>
        protected virtual FrameworkElement GenerateElementInBorder()
        {
            return GenerateEditingFrameworkElement();
        }

        private void OnCellLoaded(object sender, RoutedEventArgs e)
        {
            var host = (ContentControl)sender;
            // Loaded can fire again when a cell is unloaded and reloaded, so an element that is
            // already there is kept rather than replaced.
            if (host.Content == null) host.Content = GenerateElementInBorder();
        }
    }
}

/*
 * Wraps a WPF DataGrid as a list editor. CreateControl builds the grid, and it must run before the
 * other members, because they use _grid directly. When the view implements IEventListener, the
 * grid forwards selection changes and double-clicks to it. NotifyViewDataChanged rebinds the grid
 * to the default collection view of the view's data and rebuilds grouping and column visibility on
 * each call. CurrentObject and SelectedObjects read and write the grid's own selection.
 */
namespace OpenExpressApp.Module.WPF.Editors
{
    using Csla.Core;
    using System;
    using System.Collections;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using AutoUI;


    public class GridEditor : ListEditor
    {
        private DataGrid _grid;

        public GridEditor(ListObjectView listview, Type boType) : base(listview, boType)
        {
        }

        public override object CurrentObject
        {
            get
            {
                return _grid?.SelectedItem;
            }
            set
            {
                if (_grid == null)
                {
                    throw new InvalidOperationException("Editor is null");
                }
                // A non-null value that is not among the grid's items is ignored, so the current
                // selection stays as it was; a null value clears the selection.
                if (value != null && _grid.ItemsSource.OfType<object>().All(o => o != value))
                {
                    return;
                }
                _grid.SelectedItem = value;

                if (value != null)
                {
                    try
                    {
                        // Layout is updated first so the selected row has a generated container
                        // before scrolling; any exception thrown while scrolling is swallowed.
                        _grid.UpdateLayout();
                        _grid.ScrollIntoView(value);
                    }
                    catch
                    {
                    }
                }
            }
        }

        public override IList SelectedObjects
        {
            get
            {
                return _grid.SelectedItems;
            }
        }

        public override void NotifyViewDataChanged()
        {
            var data = ((IDataContext)View).Data as IEnumerable;
            var view = CollectionViewSource.GetDefaultView(data);        
            // The group styles and descriptions are rebuilt from nothing on every refresh so they
            // do not pile up across calls on the shared default view.
            _grid.GroupStyle.Clear();
            view?.GroupDescriptions.Clear();

            // Grouping is applied only to lists of at most 400 items. A list of 401 items stays
            // ungrouped, though any old groups have already been cleared above.
            if (view != null && data != null && data.OfType<object>().Count() <= 400)
            {
                string[] groupings = ApplicationModel.GetBusinessObjectInfo(BOType).GroupDescriptions;
                if (null != groupings)
                {
                    foreach (var group in groupings)
                    {
                        // Each configured property name adds one group level and one matching
                        // group style, so the two collections stay paired in the same order.
                        view.GroupDescriptions.Add(new PropertyGroupDescription(group));

                        var groupStyle = new GroupStyle();
                        groupStyle.ContainerStyle = Application.Current.TryFindResource("GroupContainerStyle") as Style;
                        _grid.GroupStyle.Add(groupStyle);
                    }
                }
            }
            _grid.UpdateLayout();
            _grid.ItemsSource = view;
            // Column visibility is refreshed only when the grid has rows; an empty list keeps the
            // visibility from the previous call.
            if (_grid.Items.Count > 0)
            {
                foreach (var col in _grid.Columns)
                {
                    var oc = col as OpenDataGridColumn;
                    if (oc != null && !((IPropertyEditor)oc.Editor).IsVisible)
                    {
                        col.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        col.Visibility = Visibility.Visible;
                    }
                }
            }

            _grid.IsReadOnly = IsReadOnly;
        }

        public override void SelectAll()
        {
            _grid.SelectAll();
        }

        protected override FrameworkElement CreateControl()
        {
            _grid = AutoUI.UIFactory.CreateListControl(View);

            var listener = View as IEventListener;
            if (listener != null)
            {
                _grid.SelectionChanged += (sender, e) =>
                {
                    // Only the first added and the first removed item are reported, and only when
                    // they are BusinessBase instances; otherwise null is passed.
                    var added = e.AddedItems.Count > 0 ? e.AddedItems[0] as BusinessBase : null;
                    var removed = e.RemovedItems.Count > 0 ? e.RemovedItems[0] as BusinessBase : null;
                    var args = new SelectedItemChangedEventArgs(added, removed);
                    listener.NotifySelectedItemChanged(sender, args);
                    // Marking the event handled stops SelectionChanged from bubbling up to parent
                    // selectors.
                    e.Handled = true;
                };
                _grid.MouseDoubleClick += (sender, e) =>
                {
                    listener.NotifyMouseDoubleClick(sender, e);
                };
            }


            return _grid;
        }
    }
}

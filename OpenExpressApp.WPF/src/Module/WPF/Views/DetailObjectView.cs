/*
 * Shows one business object as a form. The constructor finds each [Association] property whose
 * type implements IList<T> and makes a child ListObjectView for T, with this view as its Parent.
 * CreateControl places labels and property editors in a two-column grid above group boxes that
 * hold the child lists' controls. Setting CurrentObject makes the object the form's DataContext,
 * which the editors' bindings read, and gives each child list its collection. Data is taken from
 * the list view the object is chosen from.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.WPF.Editors;

namespace OpenExpressApp.Module.WPF
{
    /// <summary>
    /// One object: an editor for each [ShowInDetail] property, then a list view for each
    /// [Association] child list, whose Parent is this view.
    /// </summary>
    public class DetailObjectView : ObjectView
    {
        /// <summary>
        /// Pairs each association property with its child list, in constructor order. CurrentObject
        /// reads each child's collection through the key, and CreateControl shows the lists in this
        /// same order.
        /// </summary>
        private readonly List<KeyValuePair<BusinessObjectPropertyInfo, ListObjectView>> _childViews = new List<KeyValuePair<BusinessObjectPropertyInfo, ListObjectView>>();
        private object _currentObject;

        public DetailObjectView(Type boType)
            : base(boType)
        {
            foreach (var property in ApplicationModel.GetBusinessObjectInfo(boType).PropertiesWith<AssociationAttribute>())
            {
                // For a property of type List<Order>, the generic IList<> found among its
                // interfaces is IList<Order>, so the item type is Order.
                var itemType = property.RuntimeProperty.PropertyType.GetInterfaces()
                    .First(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>)).GetGenericArguments()[0];
                var childView = (ListObjectView)ViewFactory.Instance.CreateListView(itemType);
                // Because Parent is set, each child list shows its own toolbar above its items.
                childView.Parent = this;
                _childViews.Add(new KeyValuePair<BusinessObjectPropertyInfo, ListObjectView>(property, childView));
            }
        }

        /// <summary>
        /// The list the shown object is chosen from.
        /// </summary>
        public ListObjectView ListView { get; set; }

        public override object Data
        {
            // With no list view attached there is no data. Setting Data needs ListView to be set.
            get { return ListView != null ? ListView.Data : null; }
            set { ListView.Data = value; }
        }

        public override object CurrentObject
        {
            get { return _currentObject; }
            set
            {
                // The field is set first. Control, built now if it does not exist yet, then takes
                // the object as its DataContext.
                _currentObject = value;
                ((FrameworkElement)Control).DataContext = value;
                foreach (var child in _childViews)
                {
                    // Each child list takes the detail's read-only flag every time the object
                    // changes.
                    child.Value.IsReadOnly = IsReadOnly;
                    // A null object clears every child list. Otherwise each child list gets the
                    // collection its association property holds on the new object.
                    child.Value.Data = value == null ? null : child.Key.RuntimeProperty.GetValue(value, null);
                }
                // Tells WPF to ask the commands' CanExecute again now that the object has changed.
                CommandManager.InvalidateRequerySuggested();
            }
        }

        protected override FrameworkElement CreateControl()
        {
            var editors = new Grid();
            // Column 0 is sized to fit the labels, and column 1 takes the remaining width for the
            // editors.
            editors.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            editors.ColumnDefinitions.Add(new ColumnDefinition());
            foreach (var property in ApplicationModel.GetBusinessObjectInfo(BOType).PropertiesWith<ShowInDetailAttribute>())
            {
                var editor = EditorFactory.CreatePropertyEditor(property, this);
                // An editor that reports itself not visible gets no row at all, so the row numbers
                // stay contiguous. In a CompareEditor region, that means every property except the
                // title.
                if (!((IPropertyEditor)editor).IsVisible) continue;
                editors.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                var label = new TextBlock { Text = property.Label, Margin = new Thickness(4), VerticalAlignment = VerticalAlignment.Center };
                var element = editor.CreateElement();
                element.Margin = new Thickness(4);
                // The row just added is always the last one. With two shown properties, the second
                // goes in row 1.
                Grid.SetRow(label, editors.RowDefinitions.Count - 1);
                Grid.SetRow(element, editors.RowDefinitions.Count - 1);
                Grid.SetColumn(element, 1);
                editors.Children.Add(label);
                editors.Children.Add(element);
            }

            var panel = new DockPanel();
            DockPanel.SetDock(editors, Dock.Top);
            panel.Children.Add(editors);
            // The editor grid is docked at the top. This one-column UniformGrid, added last, fills
            // the rest of the space and gives each child list an equal share of the height.
            var children = new UniformGrid { Columns = 1 };
            foreach (var child in _childViews)
                children.Children.Add(new GroupBox { Header = child.Key.Label, Content = child.Value.Control });
            panel.Children.Add(children);
            return panel;
        }
    }
}

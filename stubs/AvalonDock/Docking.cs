// Stand-in for AvalonDock: a docking manager whose panes sit side by side in resizable panels and
// can be hidden away, written from the forms' XAML and code.
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace AvalonDock
{
    /// <summary>
    /// Hosts the layout (a ResizingPanel) as its content.
    /// </summary>
    public class DockingManager : ContentControl
    {
        /// <summary>
        /// Hides a shown pane, or shows a hidden one.
        /// </summary>
        public void ToggleAutoHide(DockablePane pane)
        {
            pane.Visibility = pane.Visibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    /// <summary>
    /// Lays its children out in a row (Horizontal) or a column (Vertical) with a splitter between
    /// each two, so the user can resize them; a collapsed child gives up its share.
    /// </summary>
    public class ResizingPanel : Grid
    {
        public Orientation Orientation { get; set; }

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);
            bool horizontal = Orientation == Orientation.Horizontal;
            var children = Children.Cast<UIElement>().ToList();
            for (int i = 0; i < children.Count; i++)
            {
                if (i > 0)
                {
                    var splitter = new GridSplitter { ResizeBehavior = GridResizeBehavior.PreviousAndNext, HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch };
                    if (horizontal) splitter.Width = 4; else splitter.Height = 4;
                    AddCell(splitter, GridLength.Auto, horizontal);
                }
                var child = children[i];
                var definition = AddCell(child, new GridLength(1, GridUnitType.Star), horizontal);
                DependencyPropertyDescriptor.FromProperty(VisibilityProperty, typeof(UIElement)).AddValueChanged(child, (s, args) =>
                    definition.SetValue(horizontal ? ColumnDefinition.WidthProperty : RowDefinition.HeightProperty,
                        new GridLength(child.Visibility == Visibility.Visible ? 1 : 0, GridUnitType.Star)));
            }
        }

        private DefinitionBase AddCell(UIElement element, GridLength size, bool horizontal)
        {
            DefinitionBase definition;
            if (horizontal)
            {
                definition = new ColumnDefinition { Width = size };
                ColumnDefinitions.Add((ColumnDefinition)definition);
                SetColumn(element, ColumnDefinitions.Count - 1);
            }
            else
            {
                definition = new RowDefinition { Height = size };
                RowDefinitions.Add((RowDefinition)definition);
                SetRow(element, RowDefinitions.Count - 1);
            }
            if (!Children.Contains(element)) Children.Add(element);
            return definition;
        }
    }

    /// <summary>
    /// A pane of tabbed contents.
    /// </summary>
    public class DockablePane : TabControl
    {
        /// <summary>
        /// The docking manager the pane lies in, or null.
        /// </summary>
        public DockingManager GetManager()
        {
            DependencyObject parent = this;
            while (parent != null && !(parent is DockingManager))
                parent = LogicalTreeHelper.GetParent(parent);
            return parent as DockingManager;
        }
    }

    /// <summary>
    /// One tab of a pane.
    /// </summary>
    public class DockableContent : TabItem
    {
    }
}

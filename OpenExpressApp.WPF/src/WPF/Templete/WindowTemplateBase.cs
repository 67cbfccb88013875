/*
 * Base control for the forms of one business-object type: the constructor creates the list view
 * for that type, and subclasses supply the regions, the controller and the module type. The query
 * pane layout reads the condition and navigation regions and shows each part only when its region
 * holds children, and the whole pane only when either part does.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AvalonDock;
using OpenExpressApp.Template;
using OpenExpressApp.Types;

namespace OpenExpressApp.Module.WPF.Templete
{
    /// <summary>
    /// The base of the forms of a business-object type: its list view, its regions and its
    /// query pane, which shows only the query contents that have something in them.
    /// </summary>
    public abstract class WindowTemplateBase : UserControl
    {
        protected WindowTemplateBase(Type boType)
        {
            RootEntityType = boType;
            // The factory's result must be a ListObjectView, or the cast throws.
            ListView = (ListObjectView)ViewFactory.Instance.CreateListView(boType);
        }

        public Type RootEntityType { get; private set; }

        public ListObjectView ListView { get; private set; }

        public abstract IFrameController Controller { get; }

        public abstract ModuleType ModuleType { get; }

        public abstract object GetRegion(string regionName);

        public abstract void LayoutQueryPanel();

        public bool HasQueryPanel()
        {
            return RegionHasContent("conditionQueryRegion") || RegionHasContent("navigateQueryRegion");
        }

        protected void LayoutQueryPanel(ListObjectView listView, DockablePane pane, DockableContent conditionContent, DockableContent navigateContent)
        {
            conditionContent.Visibility = RegionHasContent("conditionQueryRegion") ? Visibility.Visible : Visibility.Collapsed;
            navigateContent.Visibility = RegionHasContent("navigateQueryRegion") ? Visibility.Visible : Visibility.Collapsed;
            // The pane is hidden only when both regions are empty; with conditions but no
            // navigation, the pane shows and only the navigation part is collapsed.
            pane.Visibility = HasQueryPanel() ? Visibility.Visible : Visibility.Collapsed;
        }

        private bool RegionHasContent(string regionName)
        {
            // A region that is not a Panel, or null, counts as empty.
            var panel = GetRegion(regionName) as Panel;
            return panel != null && panel.Children.Count > 0;
        }
    }
}

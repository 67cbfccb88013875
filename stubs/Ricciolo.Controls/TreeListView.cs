// Stand-in for Ricciolo.Controls: a tree whose rows show grid-view columns, written from
// MultiObjectTreeView's use of it. Its look is in Themes/Generic.xaml.
using System.Windows;
using System.Windows.Controls;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

namespace Ricciolo.Controls
{
    public class TreeListView : TreeView
    {
        static TreeListView()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListView), new FrameworkPropertyMetadata(typeof(TreeListView)));
        }

        public TreeListView()
        {
            Columns = new GridViewColumnCollection();
        }

        /// <summary>
        /// The columns each row shows, under one header row.
        /// </summary>
        public GridViewColumnCollection Columns { get; private set; }
    }

    public class TreeListViewItem : TreeViewItem
    {
        static TreeListViewItem()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TreeListViewItem), new FrameworkPropertyMetadata(typeof(TreeListViewItem)));
        }

        /// <summary>
        /// The control that created this item.
        /// </summary>
        public FrameworkElement TreeView { get; set; }
    }
}

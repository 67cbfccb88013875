/*
 * Builds a DataGrid for a list view. Each column is an OpenDataGridColumn wrapping the property
 * editor that EditorFactory picks for one [ShowInList] property.
 */
using System.Windows.Controls;
using OpenExpressApp;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.WPF;
using OpenExpressApp.Module.WPF.Editors;

namespace AutoUI
{
    public static class UIFactory
    {
        /// <summary>
        /// A grid with a column for each [ShowInList] property of the view's type.
        /// </summary>
        public static DataGrid CreateListControl(ListObjectView view)
        {
            // Users cannot add or delete rows, but can select several at once. The view's
            // read-only flag is copied into the grid once, here.
            var grid = new DataGrid
            {
                AutoGenerateColumns = false,
                CanUserAddRows = false,
                CanUserDeleteRows = false,
                SelectionMode = DataGridSelectionMode.Extended,
                IsReadOnly = view.IsReadOnly
            };
            foreach (var property in ApplicationModel.GetBusinessObjectInfo(view.BOType).PropertiesWith<ShowInListAttribute>())
                grid.Columns.Add(new OpenDataGridColumn(EditorFactory.CreatePropertyEditor(property, view)));
            return grid;
        }
    }
}

/*
 * Adds an optional check-box column to the tree list view and defines the check box used in it.
 * Setting SelectionEnabled inserts or removes the column at a fixed index. Each cell is built from
 * a factory: a silver border around a centered AlertCheckBox whose IsChecked is bound to the row
 * object's IsSelected. Unticking a box asks for confirmation before the click is applied.
 */
using System.Reflection;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using OpenExpressApp.Module.WPF;
using Ricciolo.Controls;
using Hardcodet.Wpf.GenericTreeView;
using Csla.Core;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Csla;

namespace OpenExpressApp.WPF.Controls
{
    public partial class MultiObjectTreeView
    {
        #region 选择
        /// <summary>
        /// Index in Tree.Columns where the check-box column is inserted; DisableSelect removes
        /// whatever is at this same index, so the column must still be there when selection is
        /// turned off.
        /// </summary>
        private const int SELECTION_COLUMN_INDEX = 1;

        private bool _selectionEnabled;
        /// <summary>
        /// Setting true inserts the column and setting false removes it; both do nothing when the
        /// state already matches, so repeated sets never add a second column or remove an unrelated
        /// one.
        /// </summary>
        public bool SelectionEnabled
        {
            get
            {
                return _selectionEnabled;
            }
            set
            {
                if (value) EnableSelect();
                else DisableSelect();
            }
        }

        private void EnableSelect()
        {
            if (!_selectionEnabled)
            {
                GridViewColumn newColumn = new GridViewColumn(); //新增加的列 
                // The column is named after the bound property, IsSelected.
                newColumn.SetValue(FrameworkElement.NameProperty, BindingPropertyName); 
                newColumn.Header = "选择";
                newColumn.Width = 50;
                //将新建的列的模板指定为内建的模板。 
                DataTemplate dataTemplate = new DataTemplate();
                // The template's visual tree is the border-plus-check-box factory below; it is
                // built once and shared by every cell.
                dataTemplate.VisualTree = GenerateFrameworkElementFactory();
                newColumn.CellTemplate = dataTemplate;
                Tree.Columns.Insert(SELECTION_COLUMN_INDEX, newColumn);
                _selectionEnabled = true;
            }
        }

        private void DisableSelect()
        {
            if (_selectionEnabled)
            {
                Tree.Columns.RemoveAt(SELECTION_COLUMN_INDEX);
                _selectionEnabled = false;
            }
        }

        private FrameworkElementFactory GenerateFrameworkElementFactory()
        {
            FrameworkElementFactory elementFactory = new FrameworkElementFactory(typeof(Border));
            // The cell border reuses the tree's own border thickness.
            elementFactory.SetValue(Border.BorderThicknessProperty, Tree.BorderThickness);
            elementFactory.SetValue(Border.BorderBrushProperty, Brushes.Silver);
            elementFactory.SetValue(FrameworkElement.MarginProperty, OpenExpressApp.Module.WPF.Tree.ElementMargin);
            FrameworkElementFactory factoryInBorder = GenerateElementFactoryInBorder();
            elementFactory.AppendChild(factoryInBorder);
            return elementFactory;
        }

        private FrameworkElementFactory GenerateElementFactoryInBorder()
        {
            FrameworkElementFactory elementFactory = new FrameworkElementFactory(typeof(AlertCheckBox));
            // The path resolves against each row's data context, the business object shown in that
            // row; IsChecked binds two-way by default, so ticking writes back to IsSelected.
            Binding bindIsChecked = new Binding(BindingPropertyName);
            elementFactory.SetBinding(ToggleButton.IsCheckedProperty, bindIsChecked);
            elementFactory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            elementFactory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            return elementFactory;
        }

        private static string BindingPropertyName
        {
            get { return "IsSelected"; }
        }
        #endregion 选择

        /// <summary>
        /// Check box that asks before it is unticked.
        /// </summary>
        private class AlertCheckBox : CheckBox
        {
            protected override void OnClick()
            {
                // If the user cancels, base.OnClick is skipped, so IsChecked and the bound
                // IsSelected stay true.
                if (CanUnCheck())
                {
                    base.OnClick();
                }
            }

            private bool CanUnCheck()
            {
                // Only unticking asks; a box that is false or null (indeterminate) toggles without
                // a prompt.
                if (IsChecked == true)
                {
                    // Warns that data entered under this node and all its child nodes will be
                    // deleted; any answer other than OK blocks the toggle.
                    MessageBoxResult result = MessageBox.Show("将要删除该节点及所有子结点下已经填写的数据，是否继续？",
                        "提示", MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                    if (result != MessageBoxResult.OK) return false;
                }
                return true;
            }
        }
    }
}

using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.WPF.Controls;
using OpenExpressApp.Types;

namespace OpenExpressApp.Editors
{
    /// <summary>
    /// The editor of one property in a view.
    /// </summary>
    public abstract class PropertyEditor : IPropertyEditor
    {
        protected PropertyEditor(BusinessObjectPropertyInfo propertyInfo, Module.WPF.IObjectView view)
        {
            PropertyInfo = propertyInfo;
            View = view;
        }

        public BusinessObjectPropertyInfo PropertyInfo { get; private set; }

        public Module.WPF.IObjectView View { get; private set; }

        /// <summary>
        /// A lookup's drop-down list shows only the title property.
        /// </summary>
        public bool IsVisible
        {
            get { return View.RegionType != RegionType.CompareEditor || PropertyInfo.IsDefined<IsTitleAttribute>(); }
        }
    }
}

namespace OpenExpressApp.Module.WPF.Editors
{
    /// <summary>
    /// A property editor whose element binds to the property of the object in its DataContext.
    /// </summary>
    public abstract class WPFPropertyEditor : OpenExpressApp.Editors.PropertyEditor
    {
        protected WPFPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view)
            : base(propertyInfo, view)
        {
        }

        public bool IsReadOnly
        {
            get { return !PropertyInfo.RuntimeProperty.CanWrite || ((ObjectView)View).IsReadOnly; }
        }

        /// <summary>
        /// The property's value on the view's current object.
        /// </summary>
        public object PropertyValue
        {
            get { return PropertyInfo.RuntimeProperty.GetValue(((ICurrentObjectContext)View).CurrentObject, null); }
            set { PropertyInfo.RuntimeProperty.SetValue(((ICurrentObjectContext)View).CurrentObject, value, null); }
        }

        public FrameworkElement CreateElement()
        {
            return CreateEditingElement();
        }

        protected abstract FrameworkElement CreateEditingElement();

        protected virtual void PrepareBinding(Binding binding)
        {
            binding.Path = new PropertyPath(PropertyInfo.Name);
            if (IsReadOnly) binding.Mode = BindingMode.OneWay;
        }
    }

    /// <summary>
    /// Shows the value in a read-only box with a button beside it.
    /// </summary>
    public abstract class ButtonPropertyEditor : WPFPropertyEditor
    {
        protected ButtonPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view)
            : base(propertyInfo, view)
        {
        }

        protected override FrameworkElement CreateEditingElement()
        {
            var button = new Button { Content = "..." };
            DockPanel.SetDock(button, Dock.Right);
            button.Click += (sender, e) => OnButtonClick(e);
            var textBox = new TextBox { Name = PropertyInfo.Name, IsReadOnly = true };
            var binding = new Binding();
            PrepareBinding(binding);
            binding.Mode = BindingMode.OneWay;
            textBox.SetBinding(TextBox.TextProperty, binding);
            var panel = new DockPanel();
            panel.Children.Add(button);
            panel.Children.Add(textBox);
            return panel;
        }

        protected abstract void OnButtonClick(RoutedEventArgs e);
    }

    /// <summary>
    /// A [Lookup] property: a ComboDataGrid over the lookup type's objects, whose Id is the value.
    /// </summary>
    public class LookupPropertyEditor : WPFPropertyEditor
    {
        private ObservableCollection<object> _items;

        public LookupPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view)
            : base(propertyInfo, view)
        {
        }

        protected override FrameworkElement CreateEditingElement()
        {
            var lookupType = PropertyInfo.LookupAttribute.LookupType;
            string titleName = ApplicationModel.GetBusinessObjectInfo(lookupType).TitleInfo.Name;
            _items = new ObservableCollection<object>(((System.Collections.IEnumerable)DataLoader.GetList(lookupType, "GetList")).Cast<object>());
            var combo = new ComboDataGrid(this) { IsEditable = true, DisplayMemberPath = titleName, SelectedValuePath = "Id", ItemsSource = _items };
            var binding = new Binding();
            PrepareBinding(binding);
            combo.SetBinding(Selector.SelectedValueProperty, binding);
            // Type-ahead: the list shrinks to the objects whose title holds the typed text.
            combo.PatternChanged += (sender, e) => e.DataSource = _items.Where(o => (Convert.ToString(o.GetPropertyValue(titleName)) ?? "").Contains(e.Pattern)).ToList();
            return combo;
        }

        /// <summary>
        /// A newly created lookup object joins the list and becomes the value.
        /// </summary>
        public void AddItem(object item)
        {
            _items.Add(item);
            PropertyValue = item.GetPropertyValue("Id");
        }
    }

    /// <summary>
    /// Chooses each property's editor and tree column by the property's type.
    /// </summary>
    public static class EditorFactory
    {
        public static WPFPropertyEditor CreatePropertyEditor(BusinessObjectPropertyInfo info, IObjectView view)
        {
            var lookup = info.LookupAttribute;
            if (lookup != null)
            {
                return typeof(OpenExpressApp.Library.Util.IFileData).IsAssignableFrom(lookup.LookupType)
                    ? new FileDataPropertyEditor(info, view) : (WPFPropertyEditor)new LookupPropertyEditor(info, view);
            }
            var type = ValueType(info);
            if (type == typeof(bool)) return new BooleanPropertyEditor(info, view);
            if (type == typeof(DateTime)) return new DatePropertyEditor(info, view);
            // A string named Description holds long text, as the database creator widens it.
            if (type == typeof(string) && string.Compare(info.Name, "description", true) == 0) return new MemoPropertyEditor(info, view);
            return new StringPropertyEditor(info, view);
        }

        public static TreeColumn.TreeColumn CreateTreeColumn(BusinessObjectPropertyInfo info, IListObjectView view)
        {
            return ValueType(info) == typeof(bool) ? new TreeColumn.BooleanTreeColumn(info, view) : new TreeColumn.TreeColumn(info, view);
        }

        private static Type ValueType(BusinessObjectPropertyInfo info)
        {
            var type = info.RuntimeProperty.PropertyType;
            return Nullable.GetUnderlyingType(type) ?? type;
        }
    }

    /// <summary>
    /// A grid column whose cells are made by a property editor.
    /// </summary>
    public class OpenDataGridColumn : DataGridColumn
    {
        public OpenDataGridColumn(WPFPropertyEditor editor)
        {
            Editor = editor;
            Header = editor.PropertyInfo.Label;
        }

        public WPFPropertyEditor Editor { get; private set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var element = Editor.CreateElement();
            element.IsHitTestVisible = false;
            element.Focusable = false;
            return element;
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return Editor.CreateElement();
        }
    }
}

namespace OpenExpressApp.Library.Util
{
    /// <summary>
    /// A file kept in a business object.
    /// </summary>
    public interface IFileData
    {
        string FileName { get; set; }

        byte[] Content { get; set; }
    }
}

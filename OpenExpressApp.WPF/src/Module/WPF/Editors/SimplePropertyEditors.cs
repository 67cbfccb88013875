/*
 * Three property editors each override CreateEditingElement to build a WPF control whose Name and
 * binding path are both the property name, so the control edits the same-named property on its
 * data context. The check box and text box share one rule: a property without a setter gets a
 * OneWay binding. The text box also refreshes itself from the source when it loses focus. The date
 * editor binds SelectedDate without that setter check.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace OpenExpressApp.Module.WPF.Editors
{
    /// <summary>
    /// 布尔型。
    /// </summary>
    public class BooleanPropertyEditor : WPFPropertyEditor
    {
        /// <summary>
        /// Holds the check box from the last CreateEditingElement call.
        /// </summary>
        private CheckBox _cb;
        public BooleanPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view) : base(propertyInfo, view)
        {
        }

        protected override FrameworkElement CreateEditingElement()
        {

            this._cb = new CheckBox() { Name = this.PropertyInfo.Name };
            Binding b = new Binding(this.PropertyInfo.Name);
            //主要针对,EntityBase 中声明的 IsTreeRoot.
            if (!this.PropertyInfo.RuntimeProperty.CanWrite)
            {
                // IsChecked and TextBox.Text bind TwoWay by default, and WPF throws on a TwoWay
                // binding to a property with no setter, so read-only properties such as IsTreeRoot
                // are shown but not written.
                b.Mode = BindingMode.OneWay;
            }
            this._cb.SetBinding(CheckBox.IsCheckedProperty, b);
            // The check box is centred both ways inside whatever space its container gives it.
            _cb.HorizontalAlignment = HorizontalAlignment.Center;
            _cb.VerticalAlignment = VerticalAlignment.Center;
            return _cb;
        }
    }

    /// <summary>
    /// 字符串
    /// </summary>
    public class StringPropertyEditor: WPFPropertyEditor
    {
        private TextBox _tb;
        public StringPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view) : base(propertyInfo, view)
        {
        }

        protected override FrameworkElement CreateEditingElement()
        {
            this._tb = new TextBox() { Name = this.PropertyInfo.Name };
            Binding b = new Binding(this.PropertyInfo.Name);
            //主要针对,EntityBase 中声明的 IsTreeRoot.
            if (!this.PropertyInfo.RuntimeProperty.CanWrite)
            {
                b.Mode = BindingMode.OneWay;
            }
            this._tb.SetBinding(TextBox.TextProperty, b);
            // The handler is attached on each CreateEditingElement call and captures the _tb field
            // rather than the new box, so it acts on whichever text box was created last.
            this._tb.LostFocus += (sender, e) =>
                {
                    // Re-reads the source property into the text after focus leaves, so the box
                    // shows the value the property actually holds, not only what was typed.
                    _tb.GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                };
            return _tb;
        }
    }

    /// <summary>
    /// 日期型编辑器
    /// </summary>
    public class DatePropertyEditor : WPFPropertyEditor
    {
        private DatePicker _datePicker;
        public DatePropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view) : base(propertyInfo, view)
        {
        }

        protected override FrameworkElement CreateEditingElement()
        {
            //采用windows自带的DatePicker控件
            _datePicker = new DatePicker() { Name = this.PropertyInfo.Name };
            Binding b = new Binding(this.PropertyInfo.Name);
            // "d" is the standard short-date format string of the current culture.
            b.StringFormat = "d";
            this._datePicker.SetBinding(DatePicker.SelectedDateProperty, b);
            return _datePicker;
        }
    }

}

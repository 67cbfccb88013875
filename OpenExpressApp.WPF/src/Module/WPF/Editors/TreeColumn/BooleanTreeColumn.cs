/*
 * Renders a boolean tree column as a centred check box whose IsChecked is bound to the property
 * named by PropertyInfo. It is produced either as a live element or as a FrameworkElementFactory
 * for templates, and the in-border element reuses the editing element.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using OpenExpressApp.MetaModel;
using OpenExpressApp.WPF;
using Itenso.Windows.Input;

namespace OpenExpressApp.Module.WPF.Editors.TreeColumn
{
    public class BooleanTreeColumn : OpenExpressApp.Module.WPF.Editors.TreeColumn.TreeColumn
    {
        public BooleanTreeColumn(BusinessObjectPropertyInfo info, IListObjectView view)
            : base(info, view)
        {
        }
        public override FrameworkElement GenerateEditingFrameworkElement()
        {
            CheckBox chk = new CheckBox();
            var checkBoxBinding = new Binding(PropertyInfo.Name);
            chk.SetBinding(CheckBox.IsCheckedProperty, checkBoxBinding);
            chk.HorizontalAlignment = HorizontalAlignment.Center;
            chk.VerticalAlignment = VerticalAlignment.Center;
            return chk;
        }
        
        protected override FrameworkElementFactory GenerateElementFactoryInBorder()
        {
            // A factory describes the check box rather than creating one, so each element built
            // from it gets its own check box with this binding resolved against its own data
            // context.
            var factory = new FrameworkElementFactory(typeof(CheckBox));
            var checkBoxBinding = new Binding(PropertyInfo.Name);
            factory.SetBinding(CheckBox.IsCheckedProperty, checkBoxBinding);
            factory.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            factory.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);            
            return factory;
        }

        protected override FrameworkElement GenerateElementInBorder()
        {
            return GenerateEditingFrameworkElement();
        }

    }
}

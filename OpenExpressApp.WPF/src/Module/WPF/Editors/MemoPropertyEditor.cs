/*
 * Edits a text property in a resizable dialog with a multi-line text box seeded from the current
 * value. The text is written back only when the dialog is confirmed and the editor is not
 * read-only.
 */
using System.Windows;
using System.Windows.Controls;
using OpenExpressApp.MetaModel;

namespace OpenExpressApp.Module.WPF.Editors
{
    public class MemoPropertyEditor : ButtonPropertyEditor
    {
        public MemoPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view)
            : base(propertyInfo, view)
        {
        }

        protected override void OnButtonClick(RoutedEventArgs e)
        {
            TextBox textBox = new TextBox() { AcceptsReturn = true };            
            textBox.Text = (string)PropertyValue;

            var result = OpenExpressApp.WPF.DialogWorkspace.ShowView(textBox, new OpenExpressApp.WPF.DialogOptions()
            {
                AllowResize = true,
                DialogTitle = "编辑" + this.PropertyInfo.Label,
                DialogSize = new Size(600, 400),
                HideOkCancelButtons = this.IsReadOnly
            }, null);
            // Otherwise the dialog's edits are discarded. In read-only mode the OK and Cancel
            // buttons are hidden.
            if(result.Value && !this.IsReadOnly)
            {
                PropertyValue = textBox.Text;
            }
        }
    }
}

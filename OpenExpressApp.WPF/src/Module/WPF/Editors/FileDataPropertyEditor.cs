/*
 * Builds a read-only text box that shows the title of a looked-up file object, with two command
 * buttons docked beside it, and exposes that object as IFileData. Both buttons pass this editor to
 * their commands as CommandParameter, so a command can read FileData. FileData fetches the
 * property named by the lookup attribute from the view's current object. PrepareBinding builds the
 * text box's binding path from that same lookup property.
 */
using System.Windows;
using System.Windows.Controls;
using OpenExpressApp.WPF;
using OpenExpressApp.MetaModel;
using Itenso.Windows.Input;
using OpenExpressApp.MetaAttribute;
using System.Windows.Data;
using OpenExpressApp.Library.Util;

namespace OpenExpressApp.Module.WPF.Editors
{
    /// <summary>
    /// Windows Presentation Foundation property editor.
    /// </summary>   
    public class FileDataPropertyEditor : WPFPropertyEditor
    {
        public FileDataPropertyEditor(BusinessObjectPropertyInfo propertyInfo, IObjectView view) : base(propertyInfo, view)
        {
        }

        public IFileData FileData
        {
            get
            {
                string lookupPropertyName = this.PropertyInfo.LookupAttribute.LookupPropertyName;
                // With no current object there is nothing to read. A value that is not IFileData
                // also yields null through the as cast.
                if (null == ((ICurrentObjectContext)this.View).CurrentObject)
                {
                    return null;
                }
                var fileData = ((ICurrentObjectContext)this.View).CurrentObject.GetPropertyValue(lookupPropertyName)
                    as IFileData;
                return fileData;
            }
        }

        TextBox _tb;
        DockPanel _memo;
        /// <summary>
        /// Creates and returns the editing control.
        /// </summary>
        /// <returns></returns>
        protected override FrameworkElement CreateEditingElement()
        {
            _memo = new DockPanel();

            Button btnDown = new Button();
            // Right-docked children stack inward from the right edge in the order they are added,
            // so this first button sits outermost.
            btnDown.SetValue(DockPanel.DockProperty, Dock.Right);
            btnDown.CommandParameter = this;

            ButtonCommand.SetCommand(btnDown, CommandRepository.NewCommand("24048A9A-D767-49AF-8E4C-15D1F601244A"));
            _memo.Children.Add(btnDown);

            Button btnUpload = new Button();
            btnUpload.SetValue(DockPanel.DockProperty, Dock.Right);
            btnUpload.CommandParameter = this;

            ButtonCommand.SetCommand(btnUpload, CommandRepository.NewCommand("F985589E-41B9-40BD-81E6-D8C0D772C72A"));
            _memo.Children.Add(btnUpload);

            _tb = new TextBox()
            {
                Name = PropertyInfo.Name,
                IsReadOnly = true
            };
            var textBinding = new Binding();
            PrepareBinding(textBinding);
            _tb.SetBinding(TextBox.TextProperty, textBinding);

            // The text box is added last so it fills the space the buttons leave, because a
            // DockPanel stretches its last child by default.
            _memo.Children.Add(_tb);
            return _memo;            
        }

        protected override void PrepareBinding(Binding binding)
        {
            base.PrepareBinding(binding);

            LookupAttribute lookupAttribute = this.PropertyInfo.LookupAttribute;
            BusinessObjectInfo info = ApplicationModel.GetBusinessObjectInfo(lookupAttribute.LookupType);
            // For example, a lookup property Attachment whose target type's title property is Name
            // gives the path Attachment.Name.
            string p = lookupAttribute.LookupPropertyName + "." + info.TitleInfo.Name;
            binding.Path = new System.Windows.PropertyPath(p);
        }
    }
}

/*
 * Toolbar commands: each one's CanExecute decides from the view or editor whether the action is
 * enabled, and Execute then runs it with no further checks. The list commands treat the view's
 * Data as a binding list, act on its current or selected objects, and may climb the view's Parent
 * chain to reach the top object. The file commands move bytes between disk and the editor's
 * FileData through the standard file dialogs. The lookup command creates an object through
 * reflection, lets the user fill it in a dialog, saves it and hands it to the editor.
 */
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Csla.Core;
using Microsoft.Win32;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.Module.WPF;
using OpenExpressApp.Module.WPF.Editors;
using OpenExpressApp.Types;

namespace OpenExpressApp.WPF.Command
{
    /// <summary>
    /// Adds a new object to the list: a new root object, or a new child of the parent's list.
    /// </summary>
    [Command("5E0B6C1A-3F7D-4B2E-9A61-0C8D2F4E7A13", ToolbarType = ToolbarType.ListViewToolbar, Label = "添加")]
    public class AddCommand : WPFListViewCommand
    {
        /// <summary>
        /// Data that is not an IBindingList, including null, disables the command, just as a
        /// read-only view or a list with AllowNew off does.
        /// </summary>
        public override bool CanExecute(ListObjectView view)
        {
            var list = view.Data as IBindingList;
            return !view.IsReadOnly && list != null && list.AllowNew;
        }

        public override void Execute(ListObjectView view)
        {
            // AddNew both creates and appends the item, and the result becomes the current row;
            // for an Orders list it runs AddNewCore, which adds Order.New().
            view.CurrentObject = ((IBindingList)view.Data).AddNew();
        }
    }

    /// <summary>
    /// Saves the root object the view belongs to, with its children.
    /// </summary>
    [Command("9C2F4A7B-6D1E-4F38-B5A0-E7C3D9B1F264", ToolbarType = ToolbarType.ListViewToolbar, Label = "保存")]
    public class SaveCommand : WPFListViewCommand
    {
        public override bool CanExecute(ListObjectView view)
        {
            // A null or non-BusinessBase object at the top disables saving, and so does an
            // unchanged one.
            var root = RootObject(view) as BusinessBase;
            return root != null && root.IsDirty;
        }

        public override void Execute(ListObjectView view)
        {
            ((ISavable)RootObject(view)).Save();
        }

        /// <summary>
        /// Follows Parent links up to the top view; for a child list shown inside an order's
        /// detail, the order that view holds is returned.
        /// </summary>
        private static object RootObject(ObjectView view)
        {
            while (view.Parent != null) view = view.Parent;
            return view.CurrentObject;
        }
    }

    /// <summary>
    /// Deletes the selected objects: a root object at once, a child when its parent is saved.
    /// </summary>
    [Command("3A8E1D5C-2B7F-4C90-8E14-6F0A9D3C5B27", ToolbarType = ToolbarType.ListViewToolbar, Label = "删除")]
    public class DeleteCommand : WPFListViewCommand
    {
        public override bool CanExecute(ListObjectView view)
        {
            // The view must be editable, its Data must be an IList and at least one object must be
            // selected.
            return !view.IsReadOnly && view.Data is IList && view.SelectedObjects.Count > 0;
        }

        public override void Execute(ListObjectView view)
        {
            // The selection is copied before the loop because the loop removes items from the list
            // it comes from; a selected object that is not a BusinessBase makes Cast throw.
            foreach (var obj in view.SelectedObjects.Cast<BusinessBase>().ToList())
            {
                // A child is only removed from the list here, and its row goes away when the root
                // object is next saved.
                if (!obj.IsChild)
                {
                    // Delete only marks the object; the Save that follows writes the deletion.
                    obj.Delete();
                    ((ISavable)obj).Save();
                }
                ((IList)view.Data).Remove(obj);
            }
        }
    }

    /// <summary>
    /// Loads a form's list again.
    /// </summary>
    [Command("D4B7E2A9-8C3F-4E51-A6D0-1B9F5C7E3A48", ToolbarType = ToolbarType.ListViewToolbar, Label = "刷新")]
    public class RefreshCommand : WPFListViewCommand
    {
        public override bool CanExecute(ListObjectView view)
        {
            // Only a top-level view reloads; a child list is loaded together with its parent.
            return view.Parent == null;
        }

        public override void Execute(ListObjectView view)
        {
            view.DataLoader.ReloadObject();
        }
    }

    [Command("24048A9A-D767-49AF-8E4C-15D1F601244A", Label = "下载")]
    public class DownloadFileCommand : WPFCommand<FileDataPropertyEditor>
    {
        public override bool CanExecute(FileDataPropertyEditor editor)
        {
            // Content must be present as well, since Execute writes it to disk.
            return editor.FileData != null && editor.FileData.Content != null;
        }

        public override void Execute(FileDataPropertyEditor editor)
        {
            var dialog = new SaveFileDialog { FileName = editor.FileData.FileName };
            // ShowDialog returns bool?, so comparing with true treats both cancel and null as no.
            // WriteAllBytes overwrites an existing file.
            if (dialog.ShowDialog() == true)
                File.WriteAllBytes(dialog.FileName, editor.FileData.Content);
        }
    }

    [Command("F985589E-41B9-40BD-81E6-D8C0D772C72A", Label = "上传")]
    public class UploadFileCommand : WPFCommand<FileDataPropertyEditor>
    {
        public override bool CanExecute(FileDataPropertyEditor editor)
        {
            // FileData must already exist because Execute fills that object in rather than
            // creating one.
            return editor.FileData != null && !editor.IsReadOnly;
        }

        public override void Execute(FileDataPropertyEditor editor)
        {
            var dialog = new OpenFileDialog();
            if (dialog.ShowDialog() == true)
            {
                // Only the name part is kept, so "dir\a.pdf" is stored as "a.pdf".
                editor.FileData.FileName = Path.GetFileName(dialog.FileName);
                editor.FileData.Content = File.ReadAllBytes(dialog.FileName);
            }
        }
    }

    /// <summary>
    /// Creates a lookup object in a dialog, saves it and makes it the lookup's value.
    /// </summary>
    [Command("AB9A2A9F-7320-4752-A946-C5947112CB89", Label = "新增")]
    public class NewLookupItemCommand : WPFCommand<LookupPropertyEditor>
    {
        public override bool CanExecute(LookupPropertyEditor editor)
        {
            return !editor.IsReadOnly;
        }

        public override void Execute(LookupPropertyEditor editor)
        {
            var type = editor.PropertyInfo.LookupAttribute.LookupType;
            // The lookup type must declare a public static New method with no parameters; its
            // result is the unsaved new object.
            var item = type.GetMethod("New", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static).Invoke(null, null);
            var detail = new DetailObjectView(type);
            detail.CurrentObject = item;
            var options = new DialogOptions { DialogTitle = "新增" + ApplicationModel.GetBusinessObjectInfo(type).Label, AllowResize = true };
            // Only OK without a ValidateDialog cancel saves and adds the item; Cancel discards it.
            if (DialogWorkspace.ShowView(detail.Control, options, null) == true)
            {
                ((ISavable)item).Save();
                editor.AddItem(item);
            }
        }
    }
}

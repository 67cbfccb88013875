using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Csla;
using OpenExpressApp.Module.WPF.Editors;
using OpenExpressApp.Types;
using OpenExpressApp.WPF;

namespace OpenExpressApp.Module.WPF
{
    /// <summary>
    /// A list of objects shown by a grid editor, or by a tree editor when the type is a tree.
    /// A child list (one with a Parent) shows its own toolbar above the list.
    /// </summary>
    public class ListObjectView : ObjectView, IListObjectView, ISelectionContext, IEventListener
    {
        private object _data;
        private ListEditor _editor;

        public ListObjectView(Type boType)
            : base(boType)
        {
            DataLoader = new DataLoader(this);
        }

        public event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;

        public DataLoader DataLoader { get; private set; }

        /// <summary>
        /// The detail view that shows the current object.
        /// </summary>
        public DetailObjectView DetailView { get; set; }

        public bool IsShowingTree
        {
            get { return typeof(ITreeNode).IsAssignableFrom(BOType) || ApplicationModel.GetBusinessObjectInfo(BOType).TreeChildPropertyInfo != null; }
        }

        public ListEditor Editor
        {
            get { return _editor ?? (_editor = IsShowingTree ? new TreeEditor(this, BOType) : (ListEditor)new GridEditor(this, BOType)); }
        }

        public override object CurrentObject
        {
            get { return Editor.CurrentObject; }
            set
            {
                EnsureControl();
                Editor.CurrentObject = value;
            }
        }

        public IList SelectedObjects
        {
            get { return Editor.SelectedObjects; }
        }

        public override object Data
        {
            get { return _data; }
            set
            {
                _data = value;
                EnsureControl();
                Editor.NotifyViewDataChanged();
                if (DetailView != null) DetailView.CurrentObject = CurrentObject;
            }
        }

        public void BindData(object rootPid)
        {
            ((TreeEditor)Editor).BindData(rootPid);
        }

        public void NotifySelectedItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            if (DetailView != null) DetailView.CurrentObject = e.NewItem;
            var handler = SelectedItemChanged;
            if (handler != null) handler(this, e);
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Without a detail view beside the list, a double click edits the object in a dialog.
        /// </summary>
        public void NotifyMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (DetailView != null || CurrentObject == null) return;
            var detail = new DetailObjectView(BOType) { ListView = this, IsReadOnly = IsReadOnly };
            detail.CurrentObject = CurrentObject;
            DialogWorkspace.ShowView(detail.Control, new DialogOptions { DialogTitle = ApplicationModel.GetBusinessObjectInfo(BOType).Label, AllowResize = true, HideOkCancelButtons = true }, null);
        }

        protected override FrameworkElement CreateControl()
        {
            var control = Editor.Control;
            if (Parent == null) return control;
            var toolBar = new ToolBar();
            DockPanel.SetDock(toolBar, Dock.Top);
            CommandRepository.FillToolBar(toolBar, this, ToolbarType.ListViewToolbar);
            var panel = new DockPanel();
            panel.Children.Add(toolBar);
            panel.Children.Add(control);
            return panel;
        }

        /// <summary>
        /// The editor's control must exist before data or a current object reaches it.
        /// </summary>
        private void EnsureControl()
        {
            _ = Control;
        }
    }
}

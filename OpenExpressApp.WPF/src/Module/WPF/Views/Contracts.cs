using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Csla.Core;
using OpenExpressApp.Types;

namespace OpenExpressApp
{
    /// <summary>
    /// What a grid column or a detail row asks of its property editor.
    /// </summary>
    public interface IPropertyEditor
    {
        bool IsVisible { get; }
    }
}

namespace OpenExpressApp.Types
{
    public enum ModuleType
    {
        List,
        ListDetail,
        Popup
    }

    /// <summary>
    /// Where a view is shown: Normal, or in a lookup editor's drop-down (CompareEditor).
    /// </summary>
    public enum RegionType
    {
        Normal,
        CompareEditor
    }
}

namespace OpenExpressApp.Template
{
    /// <summary>
    /// The controller that lays out a form's views.
    /// </summary>
    public interface IFrameController
    {
        Module.WPF.Templete.WindowTemplateBase Form { get; }
    }
}

namespace OpenExpressApp.Module.WPF
{
    public interface IObjectView
    {
        RegionType RegionType { get; set; }
    }

    public interface ICurrentObjectContext
    {
        object CurrentObject { get; set; }
    }

    public interface IDataContext
    {
        object Data { get; set; }
    }

    public interface IControlWrapper
    {
        object Control { get; }
    }

    public interface ISelectionContext
    {
        event EventHandler<SelectedItemChangedEventArgs> SelectedItemChanged;
    }

    public interface IListObjectView
    {
        bool IsReadOnly { get; set; }

        bool IsShowingTree { get; }

        void BindData(object rootPid);
    }

    /// <summary>
    /// Told by a list editor of what the user does in its control.
    /// </summary>
    public interface IEventListener
    {
        void NotifySelectedItemChanged(object sender, SelectedItemChangedEventArgs e);

        void NotifyMouseDoubleClick(object sender, MouseButtonEventArgs e);
    }

    /// <summary>
    /// A list control with a selection of several items and a selection column.
    /// </summary>
    public interface ISelectableListControl
    {
        ReadOnlyCollection<BusinessBase> SelectedItems { get; }

        bool SelectionEnabled { get; set; }
    }

    /// <summary>
    /// Decides which children a tree shows.
    /// </summary>
    public interface IChildrenFilter
    {
        bool CouldShow(BusinessBase child);
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object newItem, object oldItem)
        {
            NewItem = newItem;
            OldItem = oldItem;
        }

        public object NewItem { get; private set; }

        public object OldItem { get; private set; }
    }

    public static class Tree
    {
        /// <summary>
        /// The margin around each cell element of a tree's columns.
        /// </summary>
        public static readonly Thickness ElementMargin = new Thickness(2, 1, 2, 1);
    }

    public class ViewFactory
    {
        public static readonly ViewFactory Instance = new ViewFactory();

        public IListObjectView CreateListView(Type boType)
        {
            return new ListObjectView(boType);
        }
    }
}

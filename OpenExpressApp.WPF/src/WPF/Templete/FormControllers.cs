/*
 * Controllers that build a form's layout in their constructors: they put view controls into the
 * form's named regions, fill a toolbar with commands, and call LayoutQueryPanel last. A popup form
 * gets its own toolbar docked above the list, a list form uses the mainToolBar region, and a
 * list-detail form also places the detail view and hides an empty pads region.
 */
using System.Windows;
using System.Windows.Controls;
using OpenExpressApp.Module.WPF;
using OpenExpressApp.Module.WPF.Templete;
using OpenExpressApp.Template;
using OpenExpressApp.Types;

namespace OpenExpressApp.Controllers
{
    /// <summary>
    /// Places a form's views and toolbar commands into its regions, then lays out its query pane.
    /// </summary>
    public abstract class FormController : IFrameController
    {
        /// <summary>
        /// Form is set here because subclass constructors call Place and FillToolBar on it right
        /// after.
        /// </summary>
        protected FormController(WindowTemplateBase form)
        {
            Form = form;
        }

        public WindowTemplateBase Form { get; private set; }

        /// <summary>
        /// The region must be a Panel and the control a UIElement, or the casts throw.
        /// </summary>
        protected void Place(string regionName, object control)
        {
            ((Panel)Form.GetRegion(regionName)).Children.Add((UIElement)control);
        }

        /// <summary>
        /// The list view's commands, then the object commands of the view that shows the current
        /// object.
        /// </summary>
        protected static void FillToolBar(ToolBar toolBar, ListObjectView listView, ObjectView objectView)
        {
            // List-view commands go first, so they come before the object commands on the toolbar.
            OpenExpressApp.WPF.CommandRepository.FillToolBar(toolBar, listView, ToolbarType.ListViewToolbar);
            OpenExpressApp.WPF.CommandRepository.FillToolBar(toolBar, objectView, ToolbarType.ObjectViewToolbar);
        }
    }

    public class PopupFormController : FormController
    {
        public PopupFormController(WindowTemplateBase form)
            : base(form)
        {
            var toolBar = new ToolBar();
            // The list view serves as the object view as well, so its object commands act on the
            // list's current object.
            FillToolBar(toolBar, form.ListView, form.ListView);
            // The toolbar docks at the top; the list, added last, fills the remaining space by
            // DockPanel's default last-child fill.
            DockPanel.SetDock(toolBar, Dock.Top);
            var panel = new DockPanel();
            panel.Children.Add(toolBar);
            panel.Children.Add((UIElement)form.ListView.Control);
            Place("listRegion", panel);
            form.LayoutQueryPanel();
        }
    }
}

namespace OpenExpressApp.Module.WPF.Templete
{
    using OpenExpressApp.Controllers;

    public class ListFormController : FormController
    {
        public ListFormController(WindowTemplateBase form, params object[] getListParam)
            : base(form)
        {
            Place("listRegion", form.ListView.Control);
            // The mainToolBar region must be a ToolBar.
            FillToolBar((ToolBar)form.GetRegion("mainToolBar"), form.ListView, form.ListView);
            form.LayoutQueryPanel();
        }
    }

    public class ListDetailFormController : FormController
    {
        public ListDetailFormController(WindowTemplateBase form)
            : base(form)
        {
            Place("listRegion", form.ListView.Control);
            Place("detailRegion", form.ListView.DetailView.Control);
            // The object commands come from the detail view, which shows the list's current
            // object.
            FillToolBar((ToolBar)form.GetRegion("mainToolBar"), form.ListView, form.ListView.DetailView);
            var pads = (ItemsControl)form.GetRegion("pads");
            // An empty pads region is collapsed so it takes up no space.
            if (pads.Items.Count == 0) pads.Visibility = Visibility.Collapsed;
            form.LayoutQueryPanel();
        }
    }
}

/*
 * Starts the WPF application: it signs in the current user, initializes the style and order
 * modules resolved through a Unity container, then runs a main window built from the order and
 * product assemblies. MainWindow finds the classes marked [DefaultObject] in those assemblies,
 * groups them into a tree by Catalog, and shows a ListDetailForm for the type chosen in that tree.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Composite.Modularity;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.WPF.Style;
using OpenExpressApp.WPF.Templete;
using Order.Module.WPF;
using Unity;

namespace OpenExpressApp.Start
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            var app = new Application();
            SignIn.CurrentUser();
            var container = new UnityContainer();
            // Modules initialize in array order, the style module first, before the main window is
            // built.
            foreach (var module in new IModule[] { container.Resolve<WPFStyleModule>(), container.Resolve<OrderWPFModule>() })
                module.Initialize();
            app.Run(new MainWindow(typeof(OrderLibrary.Order).Assembly, typeof(Product.ProductLine).Assembly));
        }
    }

    /// <summary>
    /// Lists the [DefaultObject] classes under their Catalog; choosing one opens its
    /// list-with-detail form.
    /// </summary>
    public class MainWindow : Window
    {
        private readonly ContentControl _form = new ContentControl();

        public MainWindow(params Assembly[] assemblies)
        {
            Title = "OpenExpressApp";
            Width = 1024;
            Height = 768;
            var catalogs = new TreeView { Width = 200 };
            // Types without the attribute are dropped, and each distinct Catalog becomes one
            // expanded top-level node, in the order its first type appears.
            foreach (var group in assemblies.SelectMany(a => a.GetTypes())
                .Select(t => new { Type = t, Default = t.GetSingleAttribute<DefaultObjectAttribute>() })
                .Where(x => x.Default != null).GroupBy(x => x.Default.Catalog))
            {
                var catalog = new TreeViewItem { Header = group.Key, IsExpanded = true };
                foreach (var item in group)
                    catalog.Items.Add(new TreeViewItem { Header = ApplicationModel.GetBusinessObjectInfo(item.Type).Label, Tag = item.Type });
                catalogs.Items.Add(catalog);
            }
            catalogs.SelectedItemChanged += (sender, e) =>
            {
                // Catalog nodes carry no Tag, so choosing one keeps the current form; only leaf
                // nodes hold a Type.
                var type = (e.NewValue as TreeViewItem)?.Tag as Type;
                if (type != null) _form.Content = new ListDetailForm(type);
            };
            var panel = new DockPanel();
            // With the tree docked left, the last child, _form, fills the remaining space.
            DockPanel.SetDock(catalogs, Dock.Left);
            panel.Children.Add(catalogs);
            panel.Children.Add(_form);
            Content = panel;
        }
    }
}

/*
 * A Prism module whose initialization loads style.xaml from this assembly and merges it into the
 * running application's resources.
 */
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Composite.Modularity;
using System.Windows;
using System;

namespace OpenExpressApp.WPF.Style
{
    public class WPFStyleModule : IModule
    {
        #region Variables
        IRegionManager regionManager = null;
        #endregion
        #region Methods

        void IModule.Initialize()
        {
            // Index 0 matters because WPF searches merged dictionaries last-first, so dictionaries
            // merged later can override these styles.
            Application.Current.Resources.MergedDictionaries.Insert(0, Application.LoadComponent(new Uri("OpenExpressApp.Module.WPF.Style;component/style.xaml", UriKind.Relative)) as ResourceDictionary);
        }

        #endregion
    }
}

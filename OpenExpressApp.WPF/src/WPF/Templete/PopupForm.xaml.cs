/*
 * Provides a popup window that lists entities of one type, with an optional query panel. The two
 * loading constructors first run the single-type constructor, which builds the XAML and the
 * controller. They then start an asynchronous list load only when no query panel exists. The
 * window reports itself as a popup module, lays its query panel into named docking parts, and maps
 * region names to its named XAML elements.
 */
using System;
using System.Windows;
using OpenExpressApp.Module.WPF.Templete;
using OpenExpressApp.Controllers;
using OpenExpressApp.MetaModel;
using OpenExpressApp.Template;
using OpenExpressApp.Types;
using System.Windows.Controls;

namespace OpenExpressApp.WPF.Templete
{
    /// <summary>
    /// PopupForm.xaml 的交互逻辑
    /// </summary>
    public partial class PopupForm : WindowTemplateBase
    {
        #region Init

        /// <summary>
        /// The chained constructor runs first, so the components and controller exist before the
        /// query-panel check.
        /// </summary>
        public PopupForm(Type entityType, params object[] getListParam)
            : this(entityType)
        {
            // When a query panel exists, loading is left to it; otherwise the list loads at once
            // with the given parameters.
            if (!HasQueryPanel())
            {
                ListView.DataLoader.AsyncGetObject(getListParam);
            }
        }

        public PopupForm(Type entityType, string getListMethod, params object[] getListParam)
            : this(entityType)
        {
            if (!HasQueryPanel())
            {
                // Same as above, but the load names the list method to call.
                ListView.DataLoader.AsyncGetObject(getListMethod, getListParam);
            }
        }

        public PopupForm(Type entityType)
            : base(entityType)
        {
            this.InitializeComponent();

            _controller = new PopupFormController(this);
        }

        #endregion Init

        #region Logic

        private PopupFormController _controller;
        public override IFrameController Controller
        {
            get
            {
                return _controller;
            }
        }

        public override ModuleType ModuleType
        {
            get
            {
                return ModuleType.Popup;
            }
        }

        public override void LayoutQueryPanel()
        {
            LayoutQueryPanel(this.ListView, this.queryPane, this.dcCondition, this.dcNavigate);
            // Auto-hide is applied only after layout, and only when the root type's business
            // object info asks for it.
            if (ApplicationModel.GetBusinessObjectInfo(RootEntityType).AutoHideQueryPane)
            {
                this.queryPane.GetManager().ToggleAutoHide(this.queryPane);
            }
        }

        public override object GetRegion(string regionName)
        {
            switch (regionName)
            {
                case "listRegion":
                    return this.listRegion;
                case "conditionQueryRegion":
                    return this.conditionQueryRegion;
                case "navigateQueryRegion":
                    return this.navigateQueryRegion;
            }
            // Any other region name, including null, yields null.
            return null;
        }

        #endregion Logic
    }
}

/*
 * Builds the window for a list-plus-detail module of one business object type. It creates a detail
 * view, cross-links it with the list view and then creates the controller from the finished
 * window. When there is no query panel, it loads the list at once. It also lays out the query
 * panel, auto-hiding it when the type's metadata asks for it, and maps region names to the
 * window's named elements.
 */
using OpenExpressApp.Module.WPF.Templete;
using OpenExpressApp.Template;
using OpenExpressApp.Types;
using System;
using System.CodeDom.Compiler;
using System.Windows.Controls;

namespace OpenExpressApp.WPF.Templete
{
    public partial class ListDetailForm : WindowTemplateBase
    {
        private ListDetailFormController _controller;
        private Module.WPF.DetailObjectView _detailView;

        public ListDetailForm(Type boType) : base(boType)
        {
            InitializeComponent();

            // The list and detail views get references to each other before the controller is
            // created, so the controller sees them already linked.
            _detailView = new Module.WPF.DetailObjectView(boType);
            this.ListView.DetailView = _detailView;
            _detailView.ListView = this.ListView;

            _controller = new ListDetailFormController(this);
            // Loads with an empty argument array. When a query panel exists, no load is started
            // here.
            if (!HasQueryPanel())
                this.ListView.DataLoader.AsyncGetObject(new object[] { });
        }

        public override IFrameController Controller
        {
            get { return this._controller; }
        }

        public override ModuleType ModuleType
        {
            get { return ModuleType.ListDetail; }
        }

        public override void LayoutQueryPanel()
        {
            LayoutQueryPanel(this.ListView, queryPane, dcCondition, dcNavigate);
            if (ApplicationModel.GetBusinessObjectInfo(RootEntityType).AutoHideQueryPane)
            {
                // Runs after layout, so the pane is already placed in its manager before auto-hide
                // is toggled.
                queryPane.GetManager().ToggleAutoHide(this.queryPane);
            }
        }

        /// <summary>
        /// Matches names exactly and case-sensitively. Unknown names return null.
        /// </summary>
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
                case "detailRegion":
                    return this.detailRegion;
                case "mainToolBar":
                    return this.mainToolBar;
                case "pads":
                    return this.pads;
            }
            return null;
        }
    }
}

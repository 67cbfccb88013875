/*
 * Builds the window for a plain list module. The optional getListParam values go both to the
 * controller and, when there is no query panel, to an immediate asynchronous load. Unlike the
 * list-detail form, it has no detail view, never auto-hides the query pane and exposes no
 * detailRegion or pads regions.
 */
using OpenExpressApp.Module.WPF.Templete;
using OpenExpressApp.Template;
using OpenExpressApp.Types;
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using OpenExpressApp.Module.WPF.Editors;

namespace OpenExpressApp.WPF.Templete
{
    public partial class ListForm : WindowTemplateBase
    {
        private ListFormController _controller;

        /// <summary>
        /// getListParam may be empty. The same array is passed to the controller and to the first
        /// load.
        /// </summary>
        public ListForm(Type boType, params object[] getListParam) : base(boType)
        {
            InitializeComponent();

            _controller = new ListFormController(this, getListParam);
            // When a query panel exists, no load is started here.
            if (!HasQueryPanel())
                this.ListView.DataLoader.AsyncGetObject(getListParam);
        }

        public override IFrameController Controller
        {
            get { return this._controller; }
        }

        public override ModuleType ModuleType
        {
            get { return ModuleType.List; }
        }

        /// <summary>
        /// Only these four names resolve. Any other name, including "detailRegion", returns null.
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
                case "mainToolBar":
                    return this.mainToolBar;
            }
            return null;
        }

        public override void LayoutQueryPanel()
        {
            LayoutQueryPanel(this.ListView, queryPane, dcCondition, dcNavigate);
        }
    }
}

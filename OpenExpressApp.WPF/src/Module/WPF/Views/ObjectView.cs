using System;
using System.Windows;
using OpenExpressApp.Module.WPF;
using OpenExpressApp.Types;

namespace OpenExpressApp
{
    /// <summary>
    /// A view of objects of one business-object type; its control is made on first use.
    /// </summary>
    public abstract class ObjectView : IObjectView, ICurrentObjectContext, IDataContext, IControlWrapper
    {
        private FrameworkElement _control;

        protected ObjectView(Type boType)
        {
            BOType = boType;
        }

        public Type BOType { get; private set; }

        /// <summary>
        /// The view this one is shown in, as a detail view holds its child lists.
        /// </summary>
        public ObjectView Parent { get; set; }

        public RegionType RegionType { get; set; }

        public bool IsReadOnly { get; set; }

        public abstract object CurrentObject { get; set; }

        public abstract object Data { get; set; }

        public object Control
        {
            get { return _control ?? (_control = CreateControl()); }
        }

        protected abstract FrameworkElement CreateControl();
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Media;
using OpenExpressApp.MetaAttribute;
using OpenExpressApp.MetaModel;

namespace OpenExpressApp
{
    /// <summary>
    /// The metadata of the business-object types, built once per type from their attributes.
    /// </summary>
    public static class ApplicationModel
    {
        private static readonly Dictionary<Type, BusinessObjectInfo> _infos = new Dictionary<Type, BusinessObjectInfo>();

        public static BusinessObjectInfo GetBusinessObjectInfo(Type boType)
        {
            lock (_infos)
            {
                BusinessObjectInfo info;
                if (!_infos.TryGetValue(boType, out info))
                {
                    info = new BusinessObjectInfo(boType);
                    _infos.Add(boType, info);
                }
                return info;
            }
        }
    }

    /// <summary>
    /// A property of a business-object type as the views show it.
    /// </summary>
    public class BusinessObjectPropertyInfo
    {
        public BusinessObjectPropertyInfo(PropertyInfo runtimeProperty)
        {
            RuntimeProperty = runtimeProperty;
            var label = runtimeProperty.GetSingleAttribute<LabelAttribute>();
            Label = label != null ? label.Label : runtimeProperty.Name;
            LookupAttribute = runtimeProperty.GetSingleAttribute<LookupAttribute>();
        }

        public string Name { get { return RuntimeProperty.Name; } }

        public string Label { get; private set; }

        public PropertyInfo RuntimeProperty { get; private set; }

        public LookupAttribute LookupAttribute { get; private set; }

        public bool IsDefined<T>() where T : Attribute
        {
            return Attribute.IsDefined(RuntimeProperty, typeof(T));
        }
    }
}

namespace OpenExpressApp.MetaModel
{
    public class BusinessObjectInfo
    {
        public BusinessObjectInfo(Type boType)
        {
            BOType = boType;
            var label = boType.GetSingleAttribute<LabelAttribute>();
            Label = label != null ? label.Label : boType.Name;
            Properties = boType.GetProperties().Select(p => new BusinessObjectPropertyInfo(p)).ToList();
            TitleInfo = Properties.FirstOrDefault(p => p.IsDefined<IsTitleAttribute>());
            BackgroundColor = Colors.White;
        }

        public Type BOType { get; private set; }

        public string Label { get; private set; }

        public IList<BusinessObjectPropertyInfo> Properties { get; private set; }

        /// <summary>
        /// The [IsTitle] property, which names an object.
        /// </summary>
        public BusinessObjectPropertyInfo TitleInfo { get; private set; }

        /// <summary>
        /// Settings a module may give a type; by default none is set.
        /// </summary>
        public bool AutoHideQueryPane { get; set; }

        public string[] GroupDescriptions { get; set; }

        /// <summary>
        /// The child-list property whose items a tree shows under each object.
        /// </summary>
        public PropertyInfo TreeChildPropertyInfo { get; set; }

        public Color BackgroundColor { get; set; }

        public IEnumerable<BusinessObjectPropertyInfo> PropertiesWith<T>() where T : Attribute
        {
            return Properties.Where(p => p.IsDefined<T>());
        }
    }
}

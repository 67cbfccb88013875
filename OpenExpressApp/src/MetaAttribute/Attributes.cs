using System;
using OpenExpressApp.Types;

namespace OpenExpressApp.MetaAttribute
{
    /// <summary>
    /// The display name of a class, property or command.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class LabelAttribute : Attribute
    {
        public LabelAttribute(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
    }

    /// <summary>
    /// The display name of an enum value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumAttr : Attribute
    {
        public EnumAttr(string label)
        {
            Label = label;
        }

        public string Label { get; private set; }
    }

    /// <summary>
    /// The business-object id that permissions are kept under.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BusinessObjectAttribute : Attribute
    {
        public BusinessObjectAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }

    /// <summary>
    /// A class the main window offers, listed under its Catalog.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultObjectAttribute : Attribute
    {
        public DefaultObjectAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public string Catalog { get; set; }
    }

    public enum IndexModeEnum
    {
        IndexModeOnDemand,
        Server
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class IndexableAttribute : Attribute
    {
        public IndexableAttribute(IndexModeEnum indexMode)
        {
            IndexMode = indexMode;
        }

        public IndexModeEnum IndexMode { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class EntityPropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute
    {
    }

    /// <summary>
    /// The property that names an object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IsTitleAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ShowInListAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ShowInDetailAttribute : Attribute
    {
    }

    /// <summary>
    /// A child-list property, shown as a list under the parent's detail.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class AssociationAttribute : Attribute
    {
    }

    /// <summary>
    /// A property whose value is looked up among the objects of LookupType, through the
    /// property named LookupPropertyName.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class LookupAttribute : Attribute
    {
        public LookupAttribute(Type lookupType)
        {
            LookupType = lookupType;
        }

        public Type LookupType { get; private set; }

        public string LookupPropertyName { get; set; }
    }

    /// <summary>
    /// A command: its id, and the toolbar and object type it is shown for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CommandAttribute : Attribute
    {
        public CommandAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }

        public ToolbarType ToolbarType { get; set; }

        public Type TargetObjectType { get; set; }

        public string Label { get; set; }

        public string ToolTip { get; set; }
    }
}

using System;

namespace lite
{
    /// <summary>
    /// Maps a class to a table; Name defaults to the class name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class TableAttribute : Attribute
    {
        public string Name { get; set; }

        public string Schema { get; set; }
    }

    /// <summary>
    /// Marks the primary-key property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PKAttribute : Attribute
    {
    }

    /// <summary>
    /// Maps a property to the column of the same name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ColumnAttribute : Attribute
    {
    }
}

/*
 * Reflection extension methods that read a member's single attribute, or a public property value
 * by name.
 */
using System;
using System.Reflection;

namespace OpenExpressApp
{
    public static class ReflectionHelper
    {
        /// <summary>
        /// The member's attribute of type T, or null.
        /// </summary>
        public static T GetSingleAttribute<T>(this MemberInfo member) where T : Attribute
        {
            // GetCustomAttribute returns null when the attribute is absent, and throws
            // AmbiguousMatchException when there are several.
            return (T)Attribute.GetCustomAttribute(member, typeof(T));
        }

        public static object GetPropertyValue(this object obj, string propertyName)
        {
            // The name must be a public property of the object's runtime type.
            return obj.GetType().GetProperty(propertyName).GetValue(obj, null);
        }

        public static T GetPropertyValue<T>(this object obj, string propertyName)
        {
            // A null value cast to a value type T throws.
            return (T)obj.GetPropertyValue(propertyName);
        }
    }
}

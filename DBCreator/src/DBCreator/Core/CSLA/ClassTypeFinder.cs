/*
 * Narrows the types found by the base finder to a single type whose simple name matches the given
 * class name. The constructor rejects a null or empty name, and GetTypes returns either one type
 * or an empty array.
 */
using System;
using System.Linq;
using System.Reflection;
using brimebex.Common;

namespace DBCreator.Core.CSLA
{
    public class ClassTypeFinder : ModelTypesFinder
    {
        readonly string _className;

        public ClassTypeFinder(Assembly assembly, string className)
            : base(assembly)
        {
            Assert.IsNotEmpty(className);
            _className = className;
        }

        public override Type[] GetTypes()
        {
            // Type.Name carries no namespace, so if two types share the name in different
            // namespaces only the first in the base order is kept.
            var type = base.GetTypes().FirstOrDefault(t => t.Name == _className);
            return type != null ? new Type[] { type } : new Type[0];
        }
    }
}

using System;
using System.Linq;
using System.Reflection;
using brimebex.Common;

namespace DBCreator.Core.CSLA
{
    /// <summary>
    /// Supplies the model classes that map to tables.
    /// </summary>
    public interface ITypesStorage
    {
        Type[] GetTypes();
    }

    /// <summary>
    /// The assembly's model classes: those with lite.TableAttribute.
    /// </summary>
    public class ModelTypesFinder : ITypesStorage
    {
        readonly Assembly _assembly;

        public ModelTypesFinder(Assembly assembly)
        {
            Assert.IsNotNull(assembly);
            _assembly = assembly;
        }

        public virtual Type[] GetTypes()
        {
            return _assembly.GetTypes().Where(t => t.IsClass && Attribute.IsDefined(t, typeof(lite.TableAttribute), false)).ToArray();
        }
    }
}

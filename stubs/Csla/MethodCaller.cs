// Stand-in for the Csla engine: the reflection helper that the data portal calls methods through.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Csla.Reflection
{
    public static class MethodCaller
    {
        public static T CreateInstance<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        /// <summary>
        /// The first method of that name, on the type or a base type, whose parameters accept the
        /// arguments.
        /// </summary>
        public static MethodInfo FindMethod(Type type, string name, object[] args)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && Fits(m.GetParameters(), args));
                if (method != null) return method;
            }
            return null;
        }

        private static bool Fits(ParameterInfo[] parameters, object[] args)
        {
            if (parameters.Length != args.Length) return false;
            for (int i = 0; i < args.Length; i++)
            {
                var type = parameters[i].ParameterType;
                if (args[i] == null ? type.IsValueType : !type.IsInstanceOfType(args[i])) return false;
            }
            return true;
        }

        /// <summary>
        /// Invokes the method and rethrows what it threw, not the reflection wrapper.
        /// </summary>
        public static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }
    }
}

// Stand-in for the Csla engine: a data portal that always runs locally. It calls the object's
// DataPortal_* or Child_* method whose parameters fit what it is given, inside a TransactionScope
// when that method is marked [Transactional(TransactionalTypes.TransactionScope)].
using System;
using System.Reflection;
using System.Security.Principal;
using System.Transactions;
using Csla.Reflection;

namespace Csla
{
    public static class DataPortal
    {
        public static T Create<T>()
        {
            var obj = MethodCaller.CreateInstance<T>();
            Call(obj, "DataPortal_Create");
            return obj;
        }

        public static T Fetch<T>(params object[] criteria)
        {
            var obj = MethodCaller.CreateInstance<T>();
            Call(obj, "DataPortal_Fetch", criteria);
            var bo = obj as Core.BusinessBase;
            if (bo != null) bo.MarkOld();
            return obj;
        }

        /// <summary>
        /// The object type is the criteria's first type argument, as in SingleCriteria&lt;T, V&gt;.
        /// </summary>
        public static void Delete(object criteria)
        {
            var obj = Activator.CreateInstance(criteria.GetType().GetGenericArguments()[0], true);
            Call(obj, "DataPortal_Delete", criteria);
        }

        /// <summary>
        /// Saves a root object: delete-self when deleted, insert when new, update when dirty.
        /// </summary>
        internal static void Update(Core.BusinessBase obj)
        {
            Save(obj, "DataPortal_");
        }

        public static T CreateChild<T>(params object[] parameters)
        {
            var obj = MethodCaller.CreateInstance<T>();
            if (MethodCaller.FindMethod(obj.GetType(), "Child_Create", parameters) != null)
                Call(obj, "Child_Create", parameters);
            var bo = obj as Core.BusinessBase;
            if (bo != null) bo.MarkAsChild();
            return obj;
        }

        public static T FetchChild<T>(params object[] parameters)
        {
            var obj = MethodCaller.CreateInstance<T>();
            Call(obj, "Child_Fetch", parameters);
            var bo = obj as Core.BusinessBase;
            if (bo != null)
            {
                bo.MarkAsChild();
                bo.MarkOld();
            }
            return obj;
        }

        /// <summary>
        /// Saves a child object the way Update saves a root, through its Child_* methods; a child
        /// list saves its items.
        /// </summary>
        public static void UpdateChild(object child, params object[] parameters)
        {
            var list = child as Core.IBusinessList;
            if (list != null)
            {
                list.UpdateChildren(parameters);
                return;
            }
            Save((Core.BusinessBase)child, "Child_", parameters);
        }

        /// <summary>
        /// Calls the object's DeleteSelf, Insert or Update method of the prefix as its state asks,
        /// then marks it new after a delete and old after a save.
        /// </summary>
        private static void Save(Core.BusinessBase obj, string prefix, params object[] parameters)
        {
            if (obj.IsDeleted)
            {
                if (!obj.IsNew) Call(obj, prefix + "DeleteSelf", parameters);
                obj.MarkNew();
            }
            else if (obj.IsNew)
            {
                Call(obj, prefix + "Insert", parameters);
                obj.MarkOld();
            }
            else if (obj.IsDirty)
            {
                Call(obj, prefix + "Update", parameters);
                obj.MarkOld();
            }
        }

        /// <summary>
        /// Finds the method for the arguments.
        /// </summary>
        private static void Call(object obj, string methodName, params object[] args)
        {
            var method = MethodCaller.FindMethod(obj.GetType(), methodName, args);
            if (method == null) throw new MissingMethodException(obj.GetType().FullName, methodName);

            var transactional = method.GetCustomAttribute<TransactionalAttribute>();
            if (transactional != null && transactional.TransactionType == TransactionalTypes.TransactionScope)
            {
                using (var scope = new TransactionScope())
                {
                    MethodCaller.Invoke(obj, method, args);
                    scope.Complete();
                }
            }
            else
            {
                MethodCaller.Invoke(obj, method, args);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RunLocalAttribute : Attribute
    {
    }

    public enum TransactionalTypes
    {
        TransactionScope
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TransactionalAttribute : Attribute
    {
        public TransactionalAttribute(TransactionalTypes transactionType)
        {
            TransactionType = transactionType;
        }

        public TransactionalTypes TransactionType { get; private set; }
    }

    public class SingleCriteria<T, V>
    {
        public SingleCriteria(V value)
        {
            Value = value;
        }

        public V Value { get; private set; }
    }

    public static class ApplicationContext
    {
        private static IPrincipal _user;

        /// <summary>
        /// The signed-in user, shared by every thread of the program.
        /// </summary>
        public static IPrincipal User
        {
            get { return _user ?? System.Threading.Thread.CurrentPrincipal; }
            set { _user = value; }
        }
    }
}

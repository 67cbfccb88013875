// Stand-in for the Csla engine: the typed business-object base, its registered properties and
// its validation rules, written from this product's calls only.
using Csla.Core;

namespace Csla
{
    public class PropertyInfo<T> : IPropertyInfo
    {
        public PropertyInfo(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public abstract class BusinessBase<T> : Core.BusinessBase, ISavable where T : BusinessBase<T>
    {
        private readonly ValidationRules _validationRules = new ValidationRules();

        protected BusinessBase()
        {
            AddBusinessRules();
        }

        protected ValidationRules ValidationRules { get { return _validationRules; } }

        protected static PropertyInfo<P> RegisterProperty<P>(PropertyInfo<P> info)
        {
            return info;
        }

        protected P GetProperty<P>(PropertyInfo<P> property)
        {
            var value = ReadField(property.Name);
            return value == null ? default(P) : (P)value;
        }

        /// <summary>
        /// Sets the value and marks the object dirty when the value changes.
        /// </summary>
        protected void SetProperty<P>(PropertyInfo<P> property, P value)
        {
            WriteField(property.Name, value, true);
        }

        /// <summary>
        /// Sets the value without marking the object dirty, as data access does.
        /// </summary>
        protected void LoadProperty<P>(PropertyInfo<P> property, P value)
        {
            WriteField(property.Name, value, false);
        }

        protected virtual void AddBusinessRules()
        {
        }

        /// <summary>
        /// Inserts, updates or deletes this root object through its DataPortal_* methods.
        /// </summary>
        public virtual T Save()
        {
            if (IsChild) throw new System.NotSupportedException("A child object is saved by its parent.");
            DataPortal.Update(this);
            return (T)this;
        }

        object ISavable.Save()
        {
            return Save();
        }

        protected virtual void DataPortal_Create()
        {
        }

        protected virtual void DataPortal_Insert()
        {
            throw new System.NotSupportedException("DataPortal_Insert");
        }

        protected virtual void DataPortal_Update()
        {
            throw new System.NotSupportedException("DataPortal_Update");
        }

        protected virtual void DataPortal_DeleteSelf()
        {
            throw new System.NotSupportedException("DataPortal_DeleteSelf");
        }
    }

    public class ValidationRules
    {
        /// <summary>
        /// Checks the rules added in AddBusinessRules; this product's classes add none, so there
        /// is nothing to break.
        /// </summary>
        public void CheckRules()
        {
        }
    }
}

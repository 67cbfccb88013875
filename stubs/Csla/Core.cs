// Stand-in for the Csla engine (outside code that no registry serves): the business-object base
// with its new, dirty, deleted and child state, written from this product's calls only.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Csla.Core
{
    /// <summary>
    /// Field values are kept by property name; a child value (business object or child list)
    /// gets this object as its parent when it is loaded.
    /// </summary>
    public abstract class BusinessBase : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _fields = new Dictionary<string, object>();
        private FieldDataManager _fieldManager;
        private bool _isNew = true;
        private bool _isDirty = true;
        private bool _isDeleted;
        private bool _isChild;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsNew { get { return _isNew; } }
        public bool IsSelfDirty { get { return _isDirty; } }
        public bool IsDirty { get { return _isDirty || FieldManager.IsDirty(); } }
        public bool IsDeleted { get { return _isDeleted; } }
        public bool IsChild { get { return _isChild; } }

        /// <summary>
        /// The parent object or, for an item of a child list, the list.
        /// </summary>
        protected internal object Parent { get; private set; }

        protected FieldDataManager FieldManager
        {
            get { return _fieldManager ?? (_fieldManager = new FieldDataManager(_fields)); }
        }

        /// <summary>
        /// Marks a root object for deletion; its next Save deletes it.
        /// </summary>
        public void Delete()
        {
            if (IsChild) throw new System.NotSupportedException("A child object is deleted by removing it from its list.");
            MarkDeleted();
        }

        internal void SetParent(object parent) { Parent = parent; }
        protected internal void MarkAsChild() { _isChild = true; }
        protected internal void MarkNew() { _isNew = true; _isDeleted = false; _isDirty = true; }
        protected internal void MarkOld() { _isNew = false; _isDirty = false; }
        protected internal void MarkDirty() { _isDirty = true; }
        internal void MarkDeleted() { _isDeleted = true; _isDirty = true; }

        internal object ReadField(string name)
        {
            object value;
            return _fields.TryGetValue(name, out value) ? value : null;
        }

        internal void WriteField(string name, object value, bool markDirty)
        {
            if (_fields.ContainsKey(name) && Equals(_fields[name], value)) return;
            _fields[name] = value;
            var child = value as BusinessBase;
            if (child != null) { child.SetParent(this); child.MarkAsChild(); }
            var list = value as IBusinessList;
            if (list != null) list.SetParent(this);
            if (markDirty) MarkDirty();
            OnPropertyChanged(name);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A child list as the field manager and the data portal see it.
    /// </summary>
    internal interface IBusinessList
    {
        bool IsDirty { get; }
        void SetParent(object parent);
        void UpdateChildren(object[] parameters);
    }

    public class FieldDataManager
    {
        private readonly Dictionary<string, object> _fields;

        internal FieldDataManager(Dictionary<string, object> fields)
        {
            _fields = fields;
        }

        public bool FieldExists(IPropertyInfo property)
        {
            return _fields.ContainsKey(property.Name);
        }

        /// <summary>
        /// Saves every child object and child list, passing the parameters (the parent) on to
        /// their Child_Insert, Child_Update and Child_DeleteSelf methods.
        /// </summary>
        public void UpdateChildren(params object[] parameters)
        {
            foreach (var value in _fields.Values.ToList())
            {
                if (value is BusinessBase || value is IBusinessList)
                    DataPortal.UpdateChild(value, parameters);
            }
        }

        internal bool IsDirty()
        {
            return _fields.Values.Any(v => (v is BusinessBase && ((BusinessBase)v).IsDirty) || (v is IBusinessList && ((IBusinessList)v).IsDirty));
        }
    }

    /// <summary>
    /// A root object that saves itself.
    /// </summary>
    public interface ISavable
    {
        object Save();
    }

    public interface IPropertyInfo
    {
        string Name { get; }
    }
}

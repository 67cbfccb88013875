// Stand-in for the Csla engine: the child-list base, which keeps removed items until the parent's
// save deletes them.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Csla.Core;

namespace Csla
{
    public abstract class BusinessListBase<T, C> : BindingList<C>, IBusinessList
        where T : BusinessListBase<T, C>
        where C : Core.BusinessBase
    {
        private readonly List<C> _deletedList = new List<C>();

        protected BusinessListBase()
        {
            AllowNew = true;
        }

        protected internal object Parent { get; private set; }

        public bool IsDirty
        {
            get { return _deletedList.Count > 0 || this.Any(c => c.IsDirty); }
        }

        public void AddRange(IEnumerable<C> items)
        {
            foreach (var item in items.ToList())
                Add(item);
        }

        /// <summary>
        /// AddNew creates a new child through the data portal.
        /// </summary>
        protected override object AddNewCore()
        {
            var item = DataPortal.CreateChild<C>();
            Add(item);
            return item;
        }

        protected override void InsertItem(int index, C item)
        {
            item.SetParent(this);
            item.MarkAsChild();
            base.InsertItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.MarkDeleted();
            if (!item.IsNew) _deletedList.Add(item);
        }

        void IBusinessList.SetParent(object parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// Deletes the removed items, then inserts or updates the others.
        /// </summary>
        void IBusinessList.UpdateChildren(object[] parameters)
        {
            foreach (var item in _deletedList)
                DataPortal.UpdateChild(item, parameters);
            _deletedList.Clear();
            foreach (var item in this.ToList())
                DataPortal.UpdateChild(item, parameters);
        }
    }
}

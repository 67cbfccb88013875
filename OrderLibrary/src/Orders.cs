using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace OrderLibrary
{
    /// <summary>
    /// Every order, each a root object that saves itself; the list forms load it.
    /// </summary>
    [Serializable]
    public class Orders : BindingList<Order>
    {
        private Orders()
        {
            AllowNew = true;
        }

        public static Orders GetList()
        {
            return DataPortal.Fetch<Orders>();
        }

        private void DataPortal_Fetch()
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                foreach (var data in db.Select<Order>(db.Query()))
                    Add(Order.Get(data.Id));
            }
        }

        /// <summary>
        /// AddNew creates a new order.
        /// </summary>
        protected override object AddNewCore()
        {
            var order = Order.New();
            Add(order);
            return order;
        }
    }
}

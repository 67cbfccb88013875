/*
 * The child list of an order's items: NewChild gives an empty list, and fetching fills it with the
 * rows that belong to an order.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace OrderLibrary
{
    [Serializable]
    public class OrderItems : BusinessListBase<OrderItems, OrderItem>
    {
        private OrderItems()
        {
        }

        public static OrderItems NewChild()
        {
            // The data portal creates an empty child list.
            return DataPortal.CreateChild<OrderItems>();
        }

        /// <summary>
        /// The items whose OrderId is the parent's Id.
        /// </summary>
        public static OrderItems GetChild(Order parent)
        {
            return DataPortal.FetchChild<OrderItems>(parent);
        }

        /// <summary>
        /// Reads through the lite ORM on the BusinessDBName connection; no rows leaves the list
        /// empty.
        /// </summary>
        private void Child_Fetch(Order parent)
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                // Each matching row becomes a child OrderItem through GetChild, which copies its
                // values.
                foreach (var data in db.Select<OrderItem>(db.Query().Constrain("OrderId").Equal(parent.Id)))
                    Add(OrderItem.GetChild(data));
            }
        }
    }
}

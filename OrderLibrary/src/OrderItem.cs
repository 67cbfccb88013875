/*
 * An order line as a CSLA child object, with Id, OrderId and Name kept as registered properties.
 * It is created with a new Guid, or filled from a row object the lite ORM read. Insert, update and
 * delete run through the lite ORM on the connection ConnectionManager hands out under the
 * BusinessDBName name, and insert first copies the parent order's Id into OrderId.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OpenExpressApp.MetaAttribute;

namespace OrderLibrary
{
    /// <summary>
    /// CSLA's data portal serializes business objects, so the class must be serializable.
    /// </summary>
    [Serializable]
    [Label("订单明细")]
    [lite.Table]
    public class OrderItem : Csla.BusinessBase<OrderItem>
    {
        #region 属性 Business Properties
        /// <summary>
        /// Reads and writes go through CSLA's field manager, so SetProperty marks the object dirty
        /// and runs its rules.
        /// </summary>
        private static PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(new PropertyInfo<Guid>("Id"));
        /// <summary>
        /// Marks Id as the key and identity for data binding.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        [EntityProperty]
        [lite.PK, lite.Column]
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
        }

        private static PropertyInfo<Guid> OrderIdProperty = RegisterProperty<Guid>(new PropertyInfo<Guid>("OrderId"));
        [lite.Column]
        public Guid OrderId
        {
            get { return GetProperty(OrderIdProperty); }
            set { SetProperty(OrderIdProperty, value); }
        }

        private static PropertyInfo<string> NameProperty = RegisterProperty<string>(new PropertyInfo<string>("Name"));
        [Label("名称")]
        [EntityProperty]
        [Required]
        [IsTitle]
        [ShowInList]
        [ShowInDetail]
        [lite.Column]
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }
        #endregion

        #region 工厂方法 Factory Methods
        /// <summary>
        /// The private constructor leaves creation to the data portal.
        /// </summary>
        private OrderItem()
        {
        }

        internal static OrderItem GetChild(OrderItem data)
        {
            // The data portal runs Child_Fetch on a new object, which copies this row's values.
            return DataPortal.FetchChild<OrderItem>(data);
        }
        #endregion

        #region 数据访问 Data Access
        private void Child_Create()
        {
            LoadProperty(IdProperty, Guid.NewGuid());
            // Runs the validation rules over the new object's starting values.
            ValidationRules.CheckRules();
        }

        private void Child_Fetch(OrderItem data)
        {
            // LoadProperty sets the values without marking the object dirty, so a fetched item
            // starts out unchanged.
            LoadProperty(IdProperty, data.Id);
            LoadProperty(OrderIdProperty, data.OrderId);
            LoadProperty(NameProperty, data.Name);
        }

        /// <summary>
        /// Runs inside the order's transaction, on the connection the order opened.
        /// </summary>
        private void Child_Insert(Order parent)
        {
            // OrderId comes from the parent before the insert, so the stored row points to its
            // order.
            LoadProperty(OrderIdProperty, parent.Id);
            // ConnectionManager reuses the open connection under the same name and counts
            // references, so disposing here does not close the order's connection.
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection).Insert(this);
            }
        }

        private void Child_Update(Order parent)
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection).Update(this);
            }
        }

        private void Child_DeleteSelf(Order parent)
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                // Deletes the row whose Id matches this item's Id.
                db.Delete(typeof(OrderItem), db.Query().Constrain("Id").Equal(Id));
            }
        }
        #endregion

        public override string ToString()
        {
            // Returns Name, which can be null before it is set.
            return Name;
        }
    }
}

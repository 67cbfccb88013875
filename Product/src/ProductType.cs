/*
 * Holds one product type of a product line, with its Id, its line's Id and a required Name kept as
 * registered properties, and is loaded and saved only as a child. ProductTypes.Child_Fetch passes
 * each selected row to GetChild, and the data portal then runs Child_Fetch to copy the row's
 * values into a fresh object marked old and child. When the product line saves, the data portal
 * calls Child_Insert, Child_Update or Child_DeleteSelf as the object's new, dirty and deleted
 * state asks, passing the line as the parent.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using OpenExpressApp.MetaAttribute;

namespace Product
{
    [Serializable]
    [Label("产品类型")]
    [lite.Table]
    public class ProductType : Csla.BusinessBase<ProductType>
    {
        #region 属性 Business Properties
        /// <summary>
        /// The name string is the key the value is stored under, so each registered property needs
        /// a distinct name.
        /// </summary>
        private static PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(new PropertyInfo<Guid>("Id"));
        [System.ComponentModel.DataObjectField(true, true)]
        [EntityProperty]
        [lite.PK, lite.Column]
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            // An equal value returns early without marking the object dirty; a different one marks
            // it dirty, so the parent's next save updates it.
            set { SetProperty(IdProperty, value); }
        }

        private static PropertyInfo<Guid> ProductLineIdProperty = RegisterProperty<Guid>(new PropertyInfo<Guid>("ProductLineId"));
        [lite.Column]
        public Guid ProductLineId
        {
            get { return GetProperty(ProductLineIdProperty); }
            set { SetProperty(ProductLineIdProperty, value); }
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
        /// Private, so instances come only through the data portal, which creates them by
        /// reflection with non-public constructors allowed.
        /// </summary>
        private ProductType()
        {
        }

        internal static ProductType GetChild(ProductType data)
        {
            return DataPortal.FetchChild<ProductType>(data);
        }
        #endregion

        #region 数据访问 Data Access
        /// <summary>
        /// Runs when AddNew on a ProductTypes list creates an item; a new object starts new and
        /// dirty, so the parent's save inserts it.
        /// </summary>
        private void Child_Create()
        {
            LoadProperty(IdProperty, Guid.NewGuid());
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// LoadProperty writes without marking dirty, and FetchChild then marks the object old, so
        /// a fetched type stays clean until a setter changes it.
        /// </summary>
        private void Child_Fetch(ProductType data)
        {
            LoadProperty(IdProperty, data.Id);
            LoadProperty(ProductLineIdProperty, data.ProductLineId);
            LoadProperty(NameProperty, data.Name);
        }

        /// <summary>
        /// Runs inside the product line's transaction, on the connection the product line opened.
        /// </summary>
        private void Child_Insert(ProductLine parent)
        {
            // The row gets the Id of the line being saved, whatever ProductLineId held before;
            // LoadProperty keeps this from counting as a change.
            LoadProperty(ProductLineIdProperty, parent.Id);
            // Disposing this manager only lowers the shared connection's reference count, so the
            // line's connection stays open.
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection).Insert(this);
            }
        }

        private void Child_Update(ProductLine parent)
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection).Update(this);
            }
        }

        private void Child_DeleteSelf(ProductLine parent)
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                // Only removed items that were not new reach this; a removed new item is dropped
                // without a database call.
                db.Delete(typeof(ProductType), db.Query().Constrain("Id").Equal(Id));
            }
        }
        #endregion

        public override string ToString()
        {
            // A new type has never had Name set, so this returns null until a name is given.
            return Name;
        }
    }
}

/*
 * Represents an order with a Guid key, a required name and a child collection of order items,
 * stored in SQL Server through the CSLA data portal and an ORM query object. The static factory
 * methods call DataPortal, which runs the matching DataPortal_ method; those methods open the
 * connection named "BusinessDBName", map columns onto registered properties and pass saves on to
 * the children through FieldManager.UpdateChildren. A fetch can skip the items, in which case the
 * OrderItems getter supplies an empty child list on first read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.ComponentModel;
using Csla;
using Csla.Core;
using Csla.Data;
using OpenExpressApp.MetaAttribute;

namespace OrderLibrary
{
    [Serializable]
    [Label("订单")]
    [lite.Table]
    [DefaultObject("43640D97-B892-4F56-A386-5228359ACC5C", Catalog = "示例")]
    public class Order : Csla.GBusinessBase<Order>
    {
        #region 属性 Business Properties
        /// <summary>
        /// Registered once per type; this metadata object keys the Id value inside FieldManager for
        /// GetProperty, SetProperty and LoadProperty.
        /// </summary>
        private static PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(new PropertyInfo<Guid>("Id"));
        [System.ComponentModel.DataObjectField(true, true)]
        [EntityProperty]
        [Indexable(IndexModeEnum.IndexModeOnDemand)]
        [lite.PK,lite.Column]
        public Guid Id
        {
            get { return GetProperty(IdProperty); }
            set { SetProperty(IdProperty, value); }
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

        /// <summary>
        /// The property has no setter, so only LoadProperty calls in this class put a list into
        /// this field.
        /// </summary>
        private static PropertyInfo<OrderItems> OrderItemsProperty = RegisterProperty<OrderItems>(new PropertyInfo<OrderItems>("OrderItems"));
        [Association]
		public OrderItems OrderItems
		{
			get
			{
				// When the field was never loaded (a new object, or a lazy fetch), an empty child
				// list is created and stored so every later read returns that same instance; it is
				// a new list, not items read from the database.
				if (!FieldManager.FieldExists(OrderItemsProperty)) LoadProperty<OrderItems>(OrderItemsProperty, OrderItems.NewChild());
				return GetProperty<OrderItems>(OrderItemsProperty);
			}
		}
        #endregion

        #region 方法 Business Methods
        /// <summary>
        /// Copies Id, Name and the old order's items into this instance, then lets the base class
        /// finish the merge; a null oldObject returns null and nothing is merged.
        /// </summary>
        public override BusinessBase MergeOldObject(BusinessBase oldObject)
        {
            if (null == oldObject) return null;
            // oldObject must be an Order; otherwise obj is null and the next line throws.
            var obj = oldObject as Order;
            ////属性
            LoadProperty(IdProperty, obj.Id);
            LoadProperty(NameProperty, obj.Name);
            ////子对象
            var orderItems = OrderItems.NewChild();
            orderItems.AddRange(obj.OrderItems);
            LoadProperty(OrderItemsProperty, orderItems);

            ////UI对象
            return base.MergeOldObject(oldObject);
        }
        #endregion

        #region 验证规则 Validation Rules
        protected override void AddBusinessRules()
        {
        }
        #endregion

        #region 工厂方法 Factory Methods
        /// <summary>
        /// Private so instances come only from the data portal; objects start lazy until a fetch
        /// sets the flag from its criteria.
        /// </summary>
        private Order()
        {
            IsObjectLazy = true;
        }

        /// <summary>
        /// Factory method. Creates a new <see cref="Order"/> object, initializes it
        /// using default values and returns the new object
        /// to the client.
        /// </summary>
        /// <returns>A reference to the created <see cref="Order"/> object.</returns>
        public static Order New()
        {
            return Csla.DataPortal.Create<Order>();
        }

        /// <summary>
        /// Factory method. Retrieves object.
        /// </summary>
        /// <returns>A reference to the existing <see cref="Order"/> object.</returns>
        public static Order Get(Guid id)
        {
            // The false flag makes the fetch load the order items along with the order.
            return DataPortal.Fetch<Order>(new SingleLazyCriteria<Order, Guid>(id, false));
        }

        internal static Order GetLazy(Guid id)
        {
            // The true flag loads only Id and Name, leaving the items to the getter's fallback.
            return DataPortal.Fetch<Order>(new SingleLazyCriteria<Order, Guid>(id, true));
        }

        /// <summary>
        /// Factory method. Deletes object.
        /// </summary>
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new SingleCriteria<Order, Guid>(id));
        }
        #endregion

        #region 数据访问 Data Access

        #region 创建 DataPortal_Create
        /// <summary>
        /// Create a new object.
        /// </summary>
        [RunLocal]
        protected override void DataPortal_Create()
        {
            ////属性初始化
            LoadProperty(IdProperty, Guid.NewGuid());

            ////业务初始化
            ValidationRules.CheckRules();
        }
        #endregion

        #region 查询 DataPortal_Fetch
        private void DataPortal_Fetch(SingleLazyCriteria<Order, Guid> criteria)
        {
            // Every data method opens its connection through this named manager, and it is
            // disposed when the using block ends.
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                var query = db.Query();
                query.Constrain("Id").Equal(criteria.Value);
                // Takes the first row matching the Id; if no row matches, the indexer throws on
                // the empty result.
                var obj = db.Select<Order>(query)[0];
                LoadProperty(IdProperty, obj.Id);
                LoadProperty(NameProperty, obj.Name);

                ////子对象属性
                IsObjectLazy = criteria.IsObjectLazy;
                // An eager fetch loads the items with this order as their parent; a lazy fetch
                // leaves the field unset.
                if (!IsObjectLazy)
                {
                    LoadProperty(OrderItemsProperty, OrderItems.GetChild(this));
                }
            }
        }
        #endregion

        #region 保存 DataPortal_Insert, DataPortal_Update, DataPortal_DeleteSelf
        /// <summary>
        /// Insert a new object.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                // The order row is written before the children are saved, and both run in one
                // TransactionScope, so an exception from a child rolls back the order insert as
                // well.
                db.Insert(this);
                FieldManager.UpdateChildren(this);
            }
        }
        /// <summary>
        /// Update an existing object.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                db.Update(this);
                FieldManager.UpdateChildren(this);
            }
        }
        /// <summary>
        /// Self deletes the object.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
        {
            // Self-deletion reuses the criteria-based delete, passing this object's own Id.
            DataPortal_Delete(new SingleCriteria<Order, Guid>(Id));
        }

        /// <summary>
        /// Deletes object under transactional control.
        /// </summary>
        [Transactional(TransactionalTypes.TransactionScope)]
        private void DataPortal_Delete(SingleCriteria<Order, Guid> criteria)
        {
            // delete the object from database.
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                // Deletes every Order row whose Id equals the criteria value.
                db.Delete(typeof(Order), db.Query().Constrain("Id").Equal(criteria.Value));
            }
        }
        #endregion

        #endregion

        #region Title
        /// <summary>
        /// 返回对象的描述字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Returns null for an order whose Name was never set.
            return Name;
        }
        #endregion
    }
}

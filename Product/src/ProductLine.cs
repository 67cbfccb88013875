/*
 * Holds one product line as a CSLA business object with a Guid Id, a required Name and a child
 * ProductTypes collection, stored through the lite ORM on the connection named "BusinessDBName".
 * The static factories go through DataPortal, which calls the matching DataPortal_ method: Create
 * only assigns a new Guid, while Fetch, Insert, Update and Delete work on the row whose Id
 * matches. Fetch loads the child collection only when the criteria are not lazy. Otherwise the
 * ProductTypes getter creates an empty list on first read. Insert and Update save the parent row
 * before the children, inside one TransactionScope.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using Csla;
using Csla.Data;
using Csla.Reflection;
using OpenExpressApp.ORM;
using OpenExpressApp.MetaAttribute;

namespace Product
{
    /// <summary>
    /// 产品类别
    /// </summary>
    [Serializable]
    [Label("产品类别")]
    [DefaultObject("6C9521F7-09CD-4d4c-9627-ACCB6D2C9127", Catalog = "示例")]
    [lite.Table]
    public class ProductLine : GBusinessBase<ProductLine>
    {
        #region 类型私有变量申明

        /// <summary>
        /// These registered descriptors key the CSLA field store, and every GetProperty,
        /// SetProperty and LoadProperty call below reads or writes through them.
        /// </summary>
        private static PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(new PropertyInfo<Guid>("Id"));
        private static PropertyInfo<string> NameProperty = RegisterProperty<string>(new PropertyInfo<string>("Name"));
        private static PropertyInfo<ProductTypes> ProductTypesProperty = RegisterProperty<ProductTypes>(new PropertyInfo<ProductTypes>("ProductTypes"));

        #endregion

        #region 属性

        /// <summary>
        /// DataObjectField(true, true) marks Id as primary key and identity for data binding, and
        /// lite.PK makes it the key column the ORM uses.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, true)]
        [Indexable(IndexModeEnum.Server)]
        [lite.PK]
        [lite.Column]
        [EntityProperty]
        public Guid Id
        {
            get
            {
                return GetProperty<Guid>(IdProperty);
            }
            set
            {
                SetProperty<Guid>(IdProperty, value);
            }
        }

        [EntityProperty]
        [Required]
        [Label("名称")]
        [IsTitle]
        [ShowInList]
        [ShowInDetail]
        [lite.Column]
        public string Name
        {
            get
            {
                return GetProperty<string>(NameProperty);
            }
            set
            {
                SetProperty<string>(NameProperty, value);
            }
        }

        /// <summary>
        /// There is no setter, so the field is filled only by LoadProperty in Fetch, in
        /// MergeOldObject or in this getter.
        /// </summary>
        [Association]
        public ProductTypes ProductTypes
        {
            get
            {
                // When neither a non-lazy fetch nor a merge has loaded the field, an empty child
                // list is stored, so the getter never returns null and later additions stay in the
                // field for UpdateChildren to save.
                if (!FieldManager.FieldExists(ProductTypesProperty))
                    this.LoadProperty<ProductTypes>(ProductTypesProperty, Product.ProductTypes.NewChild());
                return GetProperty<ProductTypes>(ProductTypesProperty);
            }
        }
        #endregion //属性

        #region Old/New值交换
        public override Csla.Core.BusinessBase MergeOldObject(Csla.Core.BusinessBase oldObject)
        {
            if (null == oldObject)
                return null;
            // oldObject is expected to be a ProductLine, because its Id, Name and ProductTypes are
            // read below.
            var o = oldObject as ProductLine;

            this.LoadProperty<Guid>(IdProperty, o.Id);
            this.LoadProperty<string>(NameProperty, o.Name);
            // A new child list receives the old object's items, so this object gets its own
            // collection instance instead of sharing the old one.
            var childProductTypes = Product.ProductTypes.NewChild();
            childProductTypes.AddRange(o.ProductTypes);
            this.LoadProperty<ProductTypes>(ProductTypesProperty, childProductTypes);

            return base.MergeOldObject(oldObject);
        }
        #endregion

        #region 验证规则
        protected override void AddBusinessRules()
        {
        }
        #endregion

        #region 工厂方法

        private ProductLine()
        {
            // prevent direct creation
            IsObjectLazy = true;
        }

        public static ProductLine New()
        {
            return DataPortal.Create<ProductLine>();
        }

        public static ProductLine Get(Guid id)
        {
            // false asks Fetch to load ProductTypes as well; GetLazy passes true, and the
            // collection is then created empty on first access.
            return DataPortal.Fetch<ProductLine>(new SingleLazyCriteria<ProductLine, Guid>(id, false));
        }

		 internal static ProductLine GetLazy(Guid id)
        {
            return DataPortal.Fetch<ProductLine>(new SingleLazyCriteria<ProductLine, Guid>(id, true));
        }
        public static void Delete(Guid id)
        {
            DataPortal.Delete(new SingleCriteria<ProductLine, Guid>(id));
        }
        #endregion //工厂方法

        #region  数据访问

        [RunLocal]
        protected override void DataPortal_Create()
        {
            // RunLocal runs this on the client without a server round trip, so a new object only
            // gets a fresh Guid and its rules checked; nothing is written until it is saved.
            this.LoadProperty<Guid>(IdProperty, Guid.NewGuid());
            ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch(SingleLazyCriteria<ProductLine, Guid> criteria)
        {
            using (var dbManager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))  //打开数据库连接
            {
                var db = DbFactory.Instance.GetDb(dbManager.Connection);  //获取ORM数据库对象
                var query = db.Query();  //获取ORM数据库查询游标
                query.Constrain("Id").Equal(criteria.Value);  //设定查询条件
                // When no row has this Id there is no element 0 to read, so the fetch fails
                // instead of returning an empty object.
                var data = db.Select<ProductLine>(query)[0];  //执行查询
                this.LoadProperty<Guid>(IdProperty, data.Id);
                this.LoadProperty<string>(NameProperty, data.Name);
                IsObjectLazy = criteria.IsObjectLazy;
                if (!IsObjectLazy)
                {
                    //获取子对象集合属性值
                    this.LoadProperty<ProductTypes>(ProductTypesProperty, Product.ProductTypes.GetChild(this));
                }
            }
        }

        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Insert()
        {
            using (var dbManager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = DbFactory.Instance.GetDb(dbManager.Connection);
                db.Insert(this);
                // The parent row is written first, then the children, so both succeed or fail
                // together in the transaction scope.
                FieldManager.UpdateChildren(this);
            }
        }
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_Update()
        {
            using (var dbManager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = DbFactory.Instance.GetDb(dbManager.Connection);
                db.Update(this);
                FieldManager.UpdateChildren(this);
            }
        }
        [Transactional(TransactionalTypes.TransactionScope)]
        protected override void DataPortal_DeleteSelf()
        {
            // Deleting itself reuses the criteria delete with this object's own Id.
            DataPortal_Delete(new SingleCriteria<ProductLine, Guid>(Id));
        }
        [Transactional(TransactionalTypes.TransactionScope)]
        private void DataPortal_Delete(SingleCriteria<ProductLine, Guid> criteria)
        {
            using (var dbManager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = DbFactory.Instance.GetDb(dbManager.Connection);
                // Only ProductLine rows matching the Id are removed here; child rows are not
                // deleted by this call.
                db.Delete(typeof(ProductLine), db.Query().Constrain("Id").Equal(criteria.Value));
            }
        }
        #endregion

        public override string ToString()
        {
            // A new object whose Name is not yet set returns null here.
            return this.Name;
        }
    }
}

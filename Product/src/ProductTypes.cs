/*
 * Loads one product line's product types as a child list. GetChild hands the line to the data
 * portal, which runs Child_Fetch to select the rows whose ProductLineId matches and wrap each
 * through ProductType.GetChild. The base list saves them, deleting removed items before inserting
 * or updating the rest.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace Product
{
    [Serializable]
    public class ProductTypes : BusinessListBase<ProductTypes, ProductType>
    {
        private ProductTypes()
        {
        }

        public static ProductTypes NewChild()
        {
            return DataPortal.CreateChild<ProductTypes>();
        }

        /// <summary>
        /// The product types whose ProductLineId is the parent's Id.
        /// </summary>
        public static ProductTypes GetChild(ProductLine parent)
        {
            return DataPortal.FetchChild<ProductTypes>(parent);
        }

        private void Child_Fetch(ProductLine parent)
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                // Add goes through the base InsertItem, which marks each item a child with this
                // list as its parent.
                foreach (var data in db.Select<ProductType>(db.Query().Constrain("ProductLineId").Equal(parent.Id)))
                    Add(ProductType.GetChild(data));
            }
        }
    }
}

using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace Product
{
    /// <summary>
    /// Every product line, each a root object that saves itself; the list forms load it.
    /// </summary>
    [Serializable]
    public class ProductLines : BindingList<ProductLine>
    {
        private ProductLines()
        {
            AllowNew = true;
        }

        public static ProductLines GetList()
        {
            return DataPortal.Fetch<ProductLines>();
        }

        private void DataPortal_Fetch()
        {
            using (var manager = ConnectionManager<SqlConnection>.GetManager("BusinessDBName"))
            {
                var db = OpenExpressApp.ORM.DbFactory.Instance.GetDb(manager.Connection);
                foreach (var data in db.Select<ProductLine>(db.Query()))
                    Add(ProductLine.Get(data.Id));
            }
        }

        /// <summary>
        /// AddNew creates a new product line.
        /// </summary>
        protected override object AddNewCore()
        {
            var line = ProductLine.New();
            Add(line);
            return line;
        }
    }
}

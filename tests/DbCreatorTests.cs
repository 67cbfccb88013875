/*
 * Tests the DBCreator schema model and its SQL writers. Tables are built by hand or read from the
 * OrderLibrary assembly with Program.BuildDataBase. They are then compared, diffed into change
 * records, or handed to a DbWriter or one of its updaters. In debug mode a writer's script lands
 * in LogFile, which Write reads back. With debug mode off, the script goes batch by batch to an
 * IDBAccesser, which RecordingAccesser captures.
 */
using System.Data;
using System.IO;
using brimebex.Common.Data;
using brimebex.Common.Data.Providers;
using DBCreator.Core.MetaData;
using DBCreator.Core.SQL2005;
using Microsoft.Data.Sqlite;
using Xunit;

namespace Tests
{
    public class DbCreatorTests
    {
        /// <summary>
        /// Debug-mode runs write the script to this file. The tests read it back, and the startup
        /// test deletes it first.
        /// </summary>
        static readonly string LogFile = Path.Combine(Path.GetTempPath(), "DbWriter_Log.sql");

        /// <summary>
        /// Records the SQL it is asked to run; the batch containing "FAIL" throws.
        /// </summary>
        class RecordingAccesser : IDBAccesser
        {
            /// <summary>
            /// Every batch passed to ExecuteTextNormal, in call order, including the one that
            /// throws.
            /// </summary>
            public System.Collections.Generic.List<string> Batches = new System.Collections.Generic.List<string>();
            public IDbConnection Connection { get; } = new SqliteConnection("Data Source=:memory:");
            public int ExecuteTextNormal(string sql)
            {
                Batches.Add(sql);
                // Any batch containing "FAIL", such as one for a table of that name, fails on
                // purpose.
                if (sql.Contains("FAIL")) throw new System.Exception("bad batch");
                return 0;
            }
        }

        /// <summary>
        /// Builds a table from (name, type, required) tuples in order and adds it to db, so the
        /// first tuple becomes Columns[0].
        /// </summary>
        static Table AddTable(DataBase db, string name, params (string Name, DbType Type, bool Required)[] columns)
        {
            var table = new Table(name, "", db);
            foreach (var c in columns)
                table.Columns.Add(new Column(c.Type, c.Name, table) { IsRequired = c.Required });
            db.Tables.Add(table);
            return table;
        }

        /// <summary>
        /// The Order table has a required Guid Id set as primary key. An optional String Name
        /// follows unless withName is false.
        /// </summary>
        static DataBase OrderDb(bool withName = true)
        {
            var db = new DataBase("Shop");
            var order = AddTable(db, "Order", ("Id", DbType.Guid, true));
            order.Columns[0].IsPrimaryKey = true;
            if (withName) order.Columns.Add(new Column(DbType.String, "Name", order));
            return db;
        }

        static string Write(DbWriter writer, DataBase db)
        {
            // Switched on so the writer logs its script to LogFile. If Write fails, the assert
            // stops the test before a stale log could be read.
            DBCreator.Program.IsDebugMode = true;
            Assert.True(writer.Write(db).Success);
            return File.ReadAllText(LogFile);
        }

        [Fact]
        public void ColumnAndTableEquality()
        {
            var a = OrderDb().Tables[0];
            var b = OrderDb().Tables[0];
            // Two Order tables built apart compare equal, so table equality goes by content, not
            // by instance.
            Assert.True(a.Equals(b));
            var lower = new Column(DbType.String, "name", b);
            // Column names compare without regard to case, but a different type or IsRequired
            // value makes columns unequal.
            Assert.True(a.Columns[1].Equals(lower));
            Assert.False(a.Columns[1].Equals(new Column(DbType.Int32, "Name", b)));
            Assert.False(a.Columns[1].Equals(new Column(DbType.String, "Name", b) { IsRequired = true }));
            b.Columns.RemoveAt(1);
            Assert.False(a.Equals(b));

            var fk1 = new Column(DbType.Guid, "OrderId", a) { ForeignConstraint = new ForeignConstraint(a.Columns[0]) };
            var other = new Table("order", "", a.DataBase);
            other.Columns.Add(new Column(DbType.Guid, "Id", other));
            var fk2 = new Column(DbType.Guid, "OrderId", a) { ForeignConstraint = new ForeignConstraint(other.Columns[0]) };
            // The two columns have the same name and type, but the foreign keys target different
            // Id columns, so the columns differ. The second target's table name differs only in
            // case.
            Assert.False(fk1.Equals(fk2));
        }

        [Fact]
        public void TableChangeRecordFindsAddedRemovedAndModifiedColumns()
        {
            var oldTable = AddTable(new DataBase("Shop"), "T", ("Gone", DbType.String, false), ("Kept", DbType.Int32, false), ("Same", DbType.Int32, false));
            var newTable = AddTable(new DataBase("Shop"), "T", ("Kept", DbType.Int64, true), ("Same", DbType.Int32, false), ("New", DbType.String, false));
            // Distinguish takes the new table first. Gone is only in the old table and New only in
            // the new one. Kept goes from Int32 to Int64 and from optional to required, so both of
            // its flags are set. Same is left out of the list.
            var record = TableChangeRecord.Distinguish(newTable, oldTable);
            Assert.Equal(ChangeType.Modified, record.ChangeType);
            Assert.Collection(record.ColumnsChanged,
                c => Assert.Equal(("Gone", ChangeType.Removed), (c.Name, c.ChangeType)),
                c => { Assert.Equal(("Kept", ChangeType.Modified), (c.Name, c.ChangeType)); Assert.True(c.IsDbTypeChanged && c.IsRequiredChanged && !c.ForeignRelationChanged); },
                c => Assert.Equal(("New", ChangeType.Added), (c.Name, c.ChangeType)));
            // The column list of a diffed record is read-only, and identical tables give no record
            // at all.
            Assert.Throws<System.NotSupportedException>(() => record.ColumnsChanged.Clear());
            Assert.Null(TableChangeRecord.Distinguish(newTable, newTable));

            // A record built by hand has a writable list, and its ChangeType follows the list:
            // Added while empty, Modified once a column change is in it.
            var fresh = new TableChangeRecord("T");
            Assert.Equal(ChangeType.Added, fresh.ChangeType);
            fresh.ColumnsChanged.Add(new ColumnChangeRecord("T", "C", ChangeType.Added));
            Assert.Equal(ChangeType.Modified, fresh.ChangeType);
            fresh.ColumnsChanged.Clear();
            Assert.Equal(ChangeType.Added, fresh.ChangeType);
        }

        [Fact]
        public void StartWritesTheCreateScriptOfTheModelAssemblyInDebugMode()
        {
            File.Delete(LogFile);
            // Main takes the model assembly's path and --debug, returns 0, and logs the full
            // create script.
            Assert.Equal(0, DBCreator.Program.Main(new[] { typeof(OrderLibrary.Order).Assembly.Location, "--debug" }));
            string sql = File.ReadAllText(LogFile).Replace("\r\n", "\n");
            Assert.Contains("CREATE TABLE [Order]\n(\n    [Id] UNIQUEIDENTIFIER NOT NULL,\n    [Name] NVARCHAR(255),\n    PRIMARY KEY NONCLUSTERED ([Id])\n)", sql);
            Assert.Contains("CREATE TABLE [OrderItem]\n(\n    [Id] UNIQUEIDENTIFIER NOT NULL,\n    [OrderId] UNIQUEIDENTIFIER NOT NULL,\n    [Name] NVARCHAR(255),", sql);
            // The child table is dropped before the Order table it references.
            Assert.True(sql.IndexOf("DROP Table [OrderItem]") < sql.IndexOf("DROP Table [Order]"));
        }

        [Fact]
        public void UpgradeAddsAMissingColumnAndFillsNullsBeforeNotNull()
        {
            var model = DBCreator.Program.BuildDataBase(typeof(OrderLibrary.Order).Assembly.Location, "Order", "Shop");
            var released = DBCreator.Program.BuildDataBase(typeof(OrderLibrary.Order).Assembly.Location, "Order", "Shop");
            // Columns[1] is Name, so the released schema lacks it and the update only adds that
            // column, with no CREATE.
            released.Tables[0].Columns.RemoveAt(1);
            string sql = Write(new DbUpdater(released, new RecordingAccesser()), model);
            Assert.Contains("ALTER TABLE [Order]\r\n    ADD [Name] NVARCHAR(255)\r\nGO", sql);
            Assert.DoesNotContain("CREATE TABLE", sql);

            // Making Name required turns the change into three steps: add the column as nullable,
            // set '' wherever it is NULL, then alter it to NOT NULL. This way the last step finds
            // no NULL left in existing rows.
            model.Tables[0].Columns[1].IsRequired = true;
            sql = Write(new DbUpdater(released, new RecordingAccesser()), model);
            Assert.Contains("ADD [Name] NVARCHAR(255)\r\nGO\r\n\r\nUPDATE [Order] SET [Name]= '' WHERE [Name] IS NULL\r\nGO\r\n\r\nALTER TABLE [Order]\r\n    ALTER COLUMN [Name] NVARCHAR(255) NOT NULL", sql);
        }

        [Fact]
        public void TablesAndColumnsAreDroppedOnlyWhenSwitchedOn()
        {
            var released = OrderDb();
            // The released schema has an extra table Old and Order's Name column, both absent from
            // the model.
            AddTable(released, "Old", ("Id", DbType.Int32, false));
            var model = OrderDb(withName: false);
            var updater = new DbUpdater(released, new RecordingAccesser());
            string sql = Write(updater, model);
            // By default nothing is dropped, even though the model no longer has the table or the
            // column.
            Assert.DoesNotContain("DROP", sql);

            updater = new DbUpdater(released, new RecordingAccesser()) { EnableDropingTable = true, EnableDropingColumn = true };
            sql = Write(updater, model);
            Assert.Contains("DROP Table [Old]", sql);
            Assert.Contains("ALTER TABLE [Order]\r\n    DROP COLUMN [Name]", sql);
        }

        [Fact]
        public void FilterUpdatersWriteOnlyTheNamedTables()
        {
            var released = new DataBase("Shop");
            var model = new DataBase("Shop");
            AddTable(model, "A", ("Id", DbType.Int32, false));
            AddTable(model, "B", ("Id", DbType.Int32, false));
            // TableFilterUpdater writes only the tables it names, here B, and SingleTableUpdater
            // only A. An empty table name makes Write fail.
            string sql = Write(new TableFilterUpdater(released, new RecordingAccesser(), "B"), model);
            Assert.Contains("CREATE TABLE [B]", sql);
            Assert.DoesNotContain("CREATE TABLE [A]", sql);

            sql = Write(new SingleTableUpdater(released, new RecordingAccesser(), "A"), model);
            Assert.Contains("CREATE TABLE [A]", sql);
            Assert.DoesNotContain("CREATE TABLE [B]", sql);
            Assert.False(new SingleTableUpdater(released, new RecordingAccesser(), "").Write(model).Success);
        }

        [Fact]
        public void ForeignKeyIsAddedAndDropped()
        {
            DataBase WithItem(bool fk)
            {
                var db = OrderDb();
                var item = AddTable(db, "Item", ("OrderId", DbType.Guid, false));
                if (fk) item.Columns[0].ForeignConstraint = new ForeignConstraint(db.Tables[0].Columns[0]) { ConstraintName = "FK_Item_Order" };
                return db;
            }
            // Only the constraint differs between released and model, so the key is added and the
            // column itself is not altered.
            string sql = Write(new DbUpdater(WithItem(false), new RecordingAccesser()), WithItem(true));
            Assert.Contains("ALTER TABLE [Item]\r\n    ADD\tFOREIGN KEY\r\n    ([OrderId]) REFERENCES [Order]([Id])", sql);
            Assert.DoesNotContain("ALTER COLUMN", sql);

            sql = Write(new DbUpdater(WithItem(true), new RecordingAccesser()), WithItem(false));
            Assert.Contains("ALTER TABLE [Item]\r\n    DROP CONSTRAINT [FK_Item_Order]", sql);

            var referencedLast = WithItem(true);
            var order = referencedLast.Tables[0];
            // Order is moved behind Item, and Item gains a second key to Kind, which is added
            // last, so both targets come after Item in the list. The script still creates Order
            // before Item and drops Item before Order. Tables are therefore ordered by their
            // references, not by list position.
            referencedLast.Tables.RemoveAt(0);
            referencedLast.Tables.Add(order);
            var kindCode = AddTable(referencedLast, "Kind", ("Code", DbType.Int32, true)).Columns[0];
            referencedLast.Tables[0].Columns.Add(new Column(DbType.Int32, "KindCode", referencedLast.Tables[0]) { ForeignConstraint = new ForeignConstraint(kindCode) });
            var created = Write(new DbWriter(new RecordingAccesser()), referencedLast);
            Assert.Contains("FOREIGN KEY ([OrderId]) REFERENCES [Order]([Id])", created);
            Assert.Contains("FOREIGN KEY ([KindCode]) REFERENCES [Kind]([Code])", created);
            Assert.True(created.IndexOf("CREATE TABLE [Order]") < created.IndexOf("CREATE TABLE [Item]"));
            Assert.True(created.IndexOf("DROP Table [Item]") < created.IndexOf("DROP Table [Order]"));
        }

        [Fact]
        public void ScriptRunsInBatchesSplitOnGo()
        {
            var db = new DataBase("Shop");
            AddTable(db, "FAIL", ("Id", DbType.Int32, false));
            AddTable(db, "Z", ("Id", DbType.Int32, false));
            // With debug mode off, each GO-separated batch goes to the accesser instead of the log
            // file. The finally block turns the shared flag back on.
            DBCreator.Program.IsDebugMode = false;
            try
            {
                var accesser = new RecordingAccesser();
                // By default a failing batch does not stop the run: the FAIL batch throws, yet
                // Write succeeds and the last batch still creates Z.
                Assert.True(new DbWriter(accesser).Write(db).Success);
                Assert.Equal("\r\nUSE MASTER", accesser.Batches[0]);
                Assert.StartsWith("\r\nCREATE TABLE [Z]", accesser.Batches[accesser.Batches.Count - 1]);

                accesser = new RecordingAccesser();
                // With ContinueOnDbError false, the run stops at the failing batch, reports the
                // exception's message, and never sends Z.
                var result = new DbWriter(accesser) { ContinueOnDbError = false }.Write(db);
                Assert.False(result.Success);
                Assert.Equal("bad batch", result.Message);
                Assert.DoesNotContain(accesser.Batches, b => b.Contains("CREATE TABLE [Z]"));
            }
            finally
            {
                DBCreator.Program.IsDebugMode = true;
            }
        }

        [Fact]
        public void ConverterFactoryChoosesTheProviderByName()
        {
            // Indexed {n} placeholders become @paramN for SqlClient and :paramN for Oracle, whose
            // name is matched without regard to case, and ? for Odbc. Any other name falls back to
            // SqlServerProvider.
            Assert.Equal("a=@param0 and b=@param12", ConverterFactory.Create("System.Data.SqlClient").ConvertToSpecialDbSql("a={0} and b={12}"));
            Assert.Equal("a=:param0", ConverterFactory.Create("SYSTEM.DATA.ORACLECLIENT").ConvertToSpecialDbSql("a={0}"));
            Assert.Equal("a=? and b=?", ConverterFactory.Create("System.Data.Odbc").ConvertToSpecialDbSql("a={0} and b={1}"));
            Assert.IsType<SqlServerProvider>(ConverterFactory.Create("anything"));
        }
    }
}

/*
 * Exercises the Order and ProductLine business objects against a Sqlite database. Each test builds
 * unsaved objects, saves them, reads them back in full or lazy form, and checks the stored rows
 * with Count. The constructor rebuilds the four tables before every test, so rows never carry over
 * from one test to the next. NewOrder is the shared way to make an order with children.
 */
using System;
using System.Linq;
using Microsoft.Data.Sqlite;
using OrderLibrary;
using Product;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts on empty tables in the Sqlite database that "BusinessDBName" points at.
    /// </summary>
    public class BusinessTests
    {
        public BusinessTests()
        {
            using (var connection = new SqliteConnection(System.Configuration.ConfigurationManager.ConnectionStrings["BusinessDBName"].ConnectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // Child tables are dropped before the tables they reference. OrderItem.Name is NOT
                // NULL, and the rollback test below relies on that rule to make a child insert
                // fail.
                command.CommandText = @"
DROP TABLE IF EXISTS [OrderItem]; DROP TABLE IF EXISTS [Order];
DROP TABLE IF EXISTS [ProductType]; DROP TABLE IF EXISTS [ProductLine];
CREATE TABLE [Order] ([Id] BLOB PRIMARY KEY, [Name] TEXT);
CREATE TABLE [OrderItem] ([Id] BLOB PRIMARY KEY, [OrderId] BLOB NOT NULL REFERENCES [Order]([Id]) ON DELETE CASCADE, [Name] TEXT NOT NULL);
CREATE TABLE [ProductLine] ([Id] BLOB PRIMARY KEY, [Name] TEXT);
CREATE TABLE [ProductType] ([Id] BLOB PRIMARY KEY, [ProductLineId] BLOB NOT NULL REFERENCES [ProductLine]([Id]) ON DELETE CASCADE, [Name] TEXT NOT NULL);";
                command.ExecuteNonQuery();
            }
        }

        static long Count(string table)
        {
            using (var connection = new SqliteConnection(System.Configuration.ConfigurationManager.ConnectionStrings["BusinessDBName"].ConnectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT COUNT(*) FROM [" + table + "]";
                // Sqlite gives COUNT(*) back as a 64-bit integer, hence the cast to long.
                return (long)command.ExecuteScalar();
            }
        }

        static Order NewOrder(string name, params string[] items)
        {
            var order = Order.New();
            order.Name = name;
            foreach (var item in items)
                ((OrderItem)((System.ComponentModel.IBindingList)order.OrderItems).AddNew()).Name = item;
            return order;
        }

        [Fact]
        public void OrderIsSavedFetchedChangedAndDeletedWithItsItems()
        {
            // Save returns the saved object, which is kept in place of the new one.
            var order = NewOrder("first", "a", "b").Save();
            Assert.False(order.IsNew);

            var full = Order.Get(order.Id);
            Assert.Equal("first", full.Name);
            Assert.False(full.IsObjectLazy);
            Assert.Equal(new[] { "a", "b" }, full.OrderItems.Select(i => i.Name).OrderBy(n => n));
            Assert.Contains(Orders.GetList(), o => o.Id == order.Id);

            // GetLazy loads the order without its children, so its item list is empty though two
            // item rows exist.
            var lazy = Order.GetLazy(order.Id);
            Assert.True(lazy.IsObjectLazy);
            Assert.Empty(lazy.OrderItems);

            full.Name = "changed";
            // Removing a child and saving the parent deletes that child's row, while the other
            // item stays.
            full.OrderItems.Remove(full.OrderItems.Single(i => i.Name == "a"));
            full.Save();
            var again = Order.Get(order.Id);
            Assert.Equal("changed", again.Name);
            Assert.Equal("b", again.OrderItems.Single().Name);

            Order.Delete(order.Id);
            Assert.Equal(0, Count("Order"));
            Assert.Equal(0, Count("OrderItem"));

            // Deleting through the instance: Delete marks the loaded order, and the following Save
            // removes its row.
            var other = NewOrder("other", "c").Save();
            other.Delete();
            other.Save();
            Assert.Equal(0, Count("Order"));
        }

        [Fact]
        public void ProductLineIsSavedFetchedChangedAndDeletedWithItsTypes()
        {
            var line = ProductLine.New();
            line.Name = "line";
            foreach (var name in new[] { "x", "y" })
                ((ProductType)((System.ComponentModel.IBindingList)line.ProductTypes).AddNew()).Name = name;
            line = line.Save();

            var full = ProductLine.Get(line.Id);
            Assert.Equal(new[] { "x", "y" }, full.ProductTypes.Select(t => t.Name).OrderBy(n => n));
            Assert.Empty(ProductLine.GetLazy(line.Id).ProductTypes);
            Assert.Single(ProductLines.GetList());

            full.ProductTypes.Remove(full.ProductTypes.Single(t => t.Name == "x"));
            full.ProductTypes.Single().Name = "renamed";
            full.Save();
            Assert.Equal("renamed", ProductLine.Get(line.Id).ProductTypes.Single().Name);

            full.Delete();
            full.Save();
            Assert.Equal(0, Count("ProductLine"));
            Assert.Equal(0, Count("ProductType"));

            ProductLine.Delete(ProductLine.New().Save().Id);
            Assert.Equal(0, Count("ProductLine"));
        }

        [Fact]
        public void OldOrderMergedIntoANewOneSavesAsTheOldRow()
        {
            var old = Order.Get(NewOrder("old", "a", "b").Save().Id);
            // MergeOldObject gives the new object the old one's id, name and not-new state, with
            // its two items in a separate list, so it counts as an existing row.
            var merged = (Order)Order.New().MergeOldObject(old);
            Assert.Equal(old.Id, merged.Id);
            Assert.Equal("old", merged.Name);
            Assert.Equal(2, merged.OrderItems.Count);
            Assert.NotSame(old.OrderItems, merged.OrderItems);
            Assert.False(merged.IsNew);

            merged.Name = "merged";
            merged.Save();
            // Saving the merge updates the old row rather than inserting a second order, and both
            // item rows are kept.
            Assert.Equal(1, Count("Order"));
            Assert.Equal("merged", Order.Get(old.Id).Name);
            Assert.Equal(2, Count("OrderItem"));
        }

        [Fact]
        public void FailingChildSaveRollsBackTheParentRow()
        {
            // The null second item name breaks OrderItem's NOT NULL rule when the children are
            // written.
            var order = NewOrder("broken", "ok", null);
            Assert.Throws<SqliteException>(() => order.Save());
            // No order row survives, so the parent insert is undone together with the failing
            // child, and the object stays new.
            Assert.Equal(0, Count("Order"));
            Assert.Equal(0, Count("OrderItem"));
            Assert.True(order.IsNew);
        }
    }
}

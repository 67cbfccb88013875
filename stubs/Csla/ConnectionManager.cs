// Stand-in for the Csla engine: the connection manager. One open connection per name is shared by
// nested GetManager calls and closed when the outermost manager is disposed.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Transactions;

namespace Csla.Data
{
    public class ConnectionManager<C> : IDisposable where C : IDbConnection, new()
    {
        [ThreadStatic]
        private static Dictionary<string, ConnectionManager<C>> _managers;

        private readonly string _name;
        private int _refCount;
        private Enlistment _enlistment;

        /// <summary>
        /// Opens the connection of the config's connection-string entry <paramref name="name"/>.
        /// Its providerName may name the ADO.NET connection type to use instead of C. Such a
        /// connection (Microsoft.Data.Sqlite's cannot enlist itself) joins the ambient
        /// TransactionScope through a local transaction that the scope commits or rolls back.
        /// </summary>
        private ConnectionManager(string name)
        {
            _name = name;
            var settings = ConfigurationManager.ConnectionStrings[name];
            if (settings == null) throw new ConfigurationErrorsException("No connection string named " + name);
            var type = string.IsNullOrEmpty(settings.ProviderName) ? null : Type.GetType(settings.ProviderName);
            bool providerType = type != null && typeof(IDbConnection).IsAssignableFrom(type);
            Connection = providerType ? (IDbConnection)Activator.CreateInstance(type) : new C();
            Connection.ConnectionString = settings.ConnectionString;
            Connection.Open();
            if (providerType && Transaction.Current != null)
            {
                _enlistment = new Enlistment(Connection);
                Transaction.Current.EnlistVolatile(_enlistment, EnlistmentOptions.None);
            }
        }

        public IDbConnection Connection { get; private set; }

        public static ConnectionManager<C> GetManager(string name)
        {
            if (_managers == null) _managers = new Dictionary<string, ConnectionManager<C>>();
            ConnectionManager<C> manager;
            if (!_managers.TryGetValue(name, out manager))
            {
                manager = new ConnectionManager<C>(name);
                _managers[name] = manager;
            }
            manager._refCount++;
            return manager;
        }

        public void Dispose()
        {
            if (--_refCount > 0) return;
            _managers.Remove(_name);
            if (_enlistment == null) Connection.Close();
        }

        /// <summary>
        /// Ends the connection's local transaction as the scope ends, then closes the connection.
        /// </summary>
        private class Enlistment : IEnlistmentNotification
        {
            private readonly IDbConnection _connection;
            private readonly IDbTransaction _transaction;

            public Enlistment(IDbConnection connection)
            {
                _connection = connection;
                _transaction = connection.BeginTransaction();
            }

            public void Prepare(PreparingEnlistment preparingEnlistment)
            {
                preparingEnlistment.Prepared();
            }

            public void Commit(System.Transactions.Enlistment enlistment)
            {
                _transaction.Commit();
                _connection.Close();
                enlistment.Done();
            }

            public void Rollback(System.Transactions.Enlistment enlistment)
            {
                _transaction.Rollback();
                _connection.Close();
                enlistment.Done();
            }

            public void InDoubt(System.Transactions.Enlistment enlistment)
            {
                Rollback(enlistment);
            }
        }
    }
}

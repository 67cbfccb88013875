// Stand-in for the Csla engine: the connection manager. One open connection per name is shared by
// nested GetManager calls and closed when the outermost manager is disposed.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Transactions;

namespace Csla.Data
{
    public class ConnectionManager<C> : IDisposable where C : IDbConnection, new()
    {
        [ThreadStatic]
        private static Dictionary<string, ConnectionManager<C>> _managers;

        private readonly string _name;
        private int _refCount;

        /// <summary>
        /// Opens the connection of the config's connection-string entry <paramref name="name"/>.
        /// Its providerName may name the ADO.NET connection type to use instead of C; such a
        /// connection joins the ambient TransactionScope explicitly.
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
                ((DbConnection)Connection).EnlistTransaction(Transaction.Current);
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
            Connection.Close();
        }
    }
}

using System;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace OpenExpressApp.Module.WPF
{
    /// <summary>
    /// Loads a list view's data off the UI thread: a static method (GetList by default) of the
    /// type's root list, the class named as the type with an "s" (Order: Orders).
    /// </summary>
    public class DataLoader
    {
        private readonly ListObjectView _view;
        private string _method = "GetList";
        private object[] _args = new object[0];

        public DataLoader(ListObjectView view)
        {
            _view = view;
        }

        public void AsyncGetObject(params object[] args)
        {
            AsyncGetObject("GetList", args);
        }

        public void AsyncGetObject(string method, params object[] args)
        {
            _method = method;
            _args = args ?? new object[0];
            var dispatcher = Dispatcher.CurrentDispatcher;
            ThreadPool.QueueUserWorkItem(state =>
            {
                try
                {
                    var data = GetList(_view.BOType, method, (object[])state);
                    dispatcher.BeginInvoke((Action)(() => _view.Data = data));
                }
                catch (Exception ex)
                {
                    dispatcher.BeginInvoke((Action)(() => MessageBox.Show(ex.GetBaseException().Message)));
                }
            }, _args);
        }

        /// <summary>
        /// Loads again with the last method and arguments.
        /// </summary>
        public void ReloadObject()
        {
            AsyncGetObject(_method, _args);
        }

        public static object GetList(Type boType, string method, params object[] args)
        {
            var listType = boType.Assembly.GetType(boType.FullName + "s", true);
            try
            {
                return listType.InvokeMember(method, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, args);
            }
            catch (TargetInvocationException ex)
            {
                throw ex.InnerException;
            }
        }
    }
}

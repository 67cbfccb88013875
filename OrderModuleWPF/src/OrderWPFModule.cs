/*
 * Declares the order module for the WPF client and passes the Unity container unchanged to the
 * base module.
 */
using Unity;
using OpenExpressApp.WPF.SystemModule;

namespace Order.Module.WPF
{
    public class OrderWPFModule:WPFBaseModule
    {

        #region [ Constructor ]

        public OrderWPFModule(IUnityContainer container)
            : base(container)
        {

        }

        #endregion


    }
}

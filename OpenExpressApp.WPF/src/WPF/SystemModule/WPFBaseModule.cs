using Microsoft.Practices.Composite.Modularity;
using Unity;

namespace OpenExpressApp.WPF.SystemModule
{
    /// <summary>
    /// The base of the WPF modules: initializing a module registers the [Command] classes of its
    /// assembly, so the view toolbars show them.
    /// </summary>
    public abstract class WPFBaseModule : IModule
    {
        protected WPFBaseModule(IUnityContainer container)
        {
            Container = container;
        }

        protected IUnityContainer Container { get; private set; }

        public virtual void Initialize()
        {
            CommandRepository.Register(GetType().Assembly);
        }
    }
}

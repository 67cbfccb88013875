// Stand-in for Microsoft.Practices.Composite (Prism): the module and region-manager contracts that
// the product's modules name.
namespace Microsoft.Practices.Composite.Modularity
{
    /// <summary>
    /// A module of the application; the start initializes each one.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}

namespace Microsoft.Practices.Composite.Regions
{
    /// <summary>
    /// The regions of the shell that modules place views into.
    /// </summary>
    public interface IRegionManager
    {
    }
}

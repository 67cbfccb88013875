/*
 * Contract for a module that exposes only an initialization step.
 */
namespace OpenExpressApp.Library
{
    public interface IModule
    {
        /// <summary>
        /// 功能模块初始化
        /// </summary>
        void Initialize();
    }
}

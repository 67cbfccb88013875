/*
 * Holds windows: add, remove, activate, and find one by title.
 */
namespace OpenExpressApp.Library
{
    /// <summary>
    /// 工作空间接口
    /// </summary>
    public interface IWorkspace
    {
        void Add(IWindow window);

        void Remove(IWindow window);

        void Active(IWindow window);

        IWindow GetWindow(string title);   
    }
}

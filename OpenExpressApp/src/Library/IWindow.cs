namespace OpenExpressApp.Library
{
    /// <summary>
    /// 窗口
    /// </summary>
    public interface IWindow
    {
        /// <summary>
        /// Title identifies a window, and workspaces look windows up by it.
        /// </summary>
        string Title { get; }
    }
}

namespace OpenExpressApp.Types
{
    /// <summary>
    /// The toolbar a command is shown on: a list view's or an object view's.
    /// </summary>
    public enum ToolbarType
    {
        ListViewToolbar,
        ObjectViewToolbar
    }
}

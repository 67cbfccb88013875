/*
 * Shared string constants: contract names built on the application namespace, plus the name of the
 * application's connection string entry.
 */
namespace OpenExpressApp
{
    public static class ContractName
    {
        public const string Pads = "OpenExpressApp.Pads";

        public const string Tools = "OpenExpressApp.Tools";

        public const string MainWindow = "OpenExpressApp.MainWindow";

        public const string Workspace = "OpenExpressApp.Workspace";

        public const string ModuleListPad = "OpenExpressApp.ModuleListPad";

        public const string ModuleListBox = "OpenExpressApp.ModuleListBox";
    }

    /// <summary>
    /// Holds one connection string name, whose value equals the namespace name.
    /// </summary>
    public static class ConnectionStringNames
    {
        public const string OpenExpressApp = "OpenExpressApp";
    }
}

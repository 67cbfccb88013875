namespace OpenExpressApp.Module.Library
{
    /// <summary>
    /// A user, as the permission service asks about one.
    /// </summary>
    public class User
    {
    }

    /// <summary>
    /// An organisation position (role), as the permission service asks about one.
    /// </summary>
    public class OrgPosition
    {
    }
}

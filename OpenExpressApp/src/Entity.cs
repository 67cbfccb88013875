namespace OpenExpressApp
{
    /// <summary>
    /// An entity that a lazy reference can point to.
    /// </summary>
    public abstract class Entity<T> where T : Entity<T>
    {
    }
}

namespace DBCreator.Core.MetaData
{
    /// <summary>
    /// Used for tables, for columns and for a column's foreign relation.
    /// </summary>
    public enum ChangeType
    {
        Added,
        Removed,
        Modified
    }
}

using System.Collections.Generic;

namespace brimebex.Common
{
    /// <summary>
    /// The list that schema objects keep their columns and referenced tables in; like any list it
    /// may hold an item more than once.
    /// </summary>
    public class HashList<T> : List<T>
    {
    }
}

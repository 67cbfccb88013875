using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace brimebex.Common
{
    /// <summary>
    /// A read-only copy of a list: changing it throws NotSupportedException.
    /// </summary>
    public class ImmutableList<T> : ReadOnlyCollection<T>
    {
        public ImmutableList(IEnumerable<T> items)
            : base(new List<T>(items))
        {
        }
    }
}

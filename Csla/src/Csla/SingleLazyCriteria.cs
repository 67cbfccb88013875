using System;

namespace Csla
{
    /// <summary>
    /// A single-value criteria that also says whether the object is fetched without its children.
    /// </summary>
    [Serializable]
    public class SingleLazyCriteria<T, V> : SingleCriteria<T, V>
    {
        public SingleLazyCriteria(V value, bool isObjectLazy)
            : base(value)
        {
            IsObjectLazy = isObjectLazy;
        }

        public bool IsObjectLazy { get; private set; }
    }
}

using System;

namespace Csla
{
    /// <summary>
    /// The product's business-object base: an object may be loaded lazily, without its children,
    /// and an old object may be merged into a new one.
    /// </summary>
    [Serializable]
    public abstract class GBusinessBase<T> : BusinessBase<T> where T : GBusinessBase<T>
    {
        /// <summary>
        /// True while the object's child lists were not loaded.
        /// </summary>
        public bool IsObjectLazy { get; protected set; }

        /// <summary>
        /// Subclasses copy the old object's values and children first; the base then takes over
        /// its saved state, so saving the merged object updates the old one's row.
        /// </summary>
        public virtual Core.BusinessBase MergeOldObject(Core.BusinessBase oldObject)
        {
            if (!oldObject.IsNew) MarkOld();
            if (oldObject.IsSelfDirty) MarkDirty();
            return this;
        }
    }
}

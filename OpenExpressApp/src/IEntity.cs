/*
 * Declares contracts for Guid-keyed entities with edit transactions and merging, for copying into
 * a target, for lazy references to another entity by id, and for owners notified when a
 * reference's id or entity changes.
 */
using System;
using System.ComponentModel;
namespace OpenExpressApp
{
    public interface IEntity:IEditableObject
    {
        Guid Id { get; set; }
        /// <summary>
        /// 合并编辑或多重编辑保存时，两个Entity间的合并
        /// </summary>
        /// <param name="entity"></param>
        void MergeOldObject(IEntity entity);
    }

    public interface ICloneable<T>
    {
        void Clone(T target);
    }

    public interface ILazyEntityRef<TEntity> : ICloneable<ILazyEntityRef<TEntity>> where TEntity : Entity<TEntity>
    {
        Guid Id { get; set; }

        Guid? NullableId { get; set; }

        TEntity Entity { get; set; }

        bool LoadedOrAssigned { get; }

        bool IsEmpty { get; }

        void Load(System.Collections.IList list);
    }

    internal interface IReferenceOwner
    {
        void NotifyIdChanged(Type refType);
        void NotifyEntityChanged(Type refType);
    }
}

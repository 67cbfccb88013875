using System.Collections.Generic;

namespace Csla
{
    /// <summary>
    /// A node of a flat tree: Pid holds the parent's Id; ParentNode and ChildrenNodes link the
    /// loaded nodes.
    /// </summary>
    public interface ITreeNode
    {
        object Id { get; }

        object Pid { get; }

        ITreeNode ParentNode { get; set; }

        IList<ITreeNode> ChildrenNodes { get; }
    }
}

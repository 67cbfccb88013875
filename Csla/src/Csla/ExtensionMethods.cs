/*
 * Tree-navigation helpers for business objects. A pre-order recursive walk collects a node and all
 * its descendants, and the delete helper removes those from a bound list. The sibling lookups
 * search the parent node's children, or, for a node with no parent node, its containing list.
 */
using Csla;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Csla.Core;
using System.Collections;
using System.Linq.Expressions;
using System.Reflection;

namespace Csla
{
  /// <summary>
  /// This class contains extension methods for other commonly used classes
  /// </summary>
  public static class ExtensionMethods
  {

    /// <summary>
    /// Adds the node before each child subtree, giving pre-order; a node that is not a BusinessBase
    /// is added as null.
    /// </summary>
    public static void GetChild(ICollection<BusinessBase> list, ITreeNode node)
    {
      list.Add(node as BusinessBase);
      foreach (ITreeNode n in node.ChildrenNodes)
      {
        GetChild(list, n);
      }
    }

    /// <summary>
    /// 取node 子节点，以及递归子节点
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static IList<BusinessBase> GetRecurChildren(this ITreeNode node)
    {
      List<BusinessBase> children = new List<BusinessBase>();
      GetChild(children, node);
      return children;
    }

    /// <summary>
    /// 从list中移除该节点及其递归子节点
    /// </summary>
    /// <param name="node"></param>
    /// <param name="list"></param>
    public static void RecurDelete(this ITreeNode node,IBindingList list)
    {
      var children = node.GetRecurChildren();
      // Iterating backwards removes descendants before their ancestors, with the starting node at
      // index 0 removed last.
      for (int i = children.Count - 1; i >= 0; i--)
        list.Remove(children[i]);
    }

    public static ITreeNode PrevNode(this ITreeNode node)
    {
      int Ipos;
      if (null != node.ParentNode)
      {
        Ipos = node.ParentNode.ChildrenNodes.IndexOf(node) - 1;
        return Ipos >= 0 ? node.ParentNode.ChildrenNodes[Ipos] : null;
      }
      else
      {
        // With no parent node, the node's Parent must be an IList that contains it.
        IList plist = (node as BusinessBase).Parent as IList;
        Ipos = plist.IndexOf(node) - 1;
        if (Ipos < 0) return null;
        // Entries with a non-null Pid are skipped: in list [A, B, C] where only B has one, C's
        // previous node is A, and running past index 0 gives null.
        while (null != plist[Ipos].GetType().GetProperty("Pid").GetValue(plist[Ipos], null))
        {
          Ipos--;
          if (Ipos < 0)
            return null;
        }

        return plist[Ipos] as ITreeNode;
      }
    }
    public static ITreeNode NextNode(this ITreeNode node)
    {
      int Ipos;
      if (null != node.ParentNode)
      {
        Ipos = node.ParentNode.ChildrenNodes.IndexOf(node) + 1;
        return Ipos <= (node.ParentNode.ChildrenNodes.Count -1)? node.ParentNode.ChildrenNodes[Ipos] : null;
      }
      else
      {
        IList plist = (node as BusinessBase).Parent as IList;
        Ipos = plist.IndexOf(node) + 1;
        if (Ipos > (plist.Count-1)) return null;
        while (null != plist[Ipos].GetType().GetProperty("Pid").GetValue(plist[Ipos], null))
        {
          Ipos++;
          if (Ipos > (plist.Count - 1))
            return null;
        }

        return plist[Ipos] as ITreeNode;
      }
    }
   
  }
}

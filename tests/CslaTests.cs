/*
 * Tests LRUCache's capacity, eviction order and updates, then the tree helpers on ITreeNode items:
 * recursive listing, recursive deletion and sibling lookup. The assembly attribute turns off
 * parallel runs for every test class here. These classes share the signed-in user,
 * DBCreator.Program.IsDebugMode, its log file and the database tables.
 */
using System.Collections.Generic;
using System.Linq;
using Csla;
using lite.sqlserver;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class LRUCacheTests
    {
        [Fact]
        public void CapacityIsNeverBelowTen()
        {
            // A requested capacity of 3 is raised to 10. All ten puts stay, k0 included, and
            // setting Size to 2 later still leaves it at 10.
            var cache = new LRUCache<int>(3);
            for (int i = 0; i < 10; i++) cache.Put("k" + i, i);
            Assert.Equal(10, cache.Size);
            Assert.Equal(0, cache.Get("k0"));
            Assert.Equal(9, cache.Get("k9"));
            cache.Size = 2;
            Assert.Equal(10, cache.Size);
        }

        [Fact]
        public void EvictsLeastRecentlyUsedAndGetRefreshesRecency()
        {
            var cache = new LRUCache<string>(10);
            for (int i = 0; i < 10; i++) cache.Put("k" + i, "v" + i);
            // Reading k0 makes it the most recent key, so the eleventh put evicts k1, now the
            // oldest untouched key.
            Assert.Equal("v0", cache.Get("k0"));
            cache.Put("k10", "v10");
            Assert.Null(cache.Get("k1"));
            Assert.Equal("v0", cache.Get("k0"));
            Assert.Equal("v10", cache.Get("k10"));
        }

        [Fact]
        public void UpdatingAKeyNeverEvicts()
        {
            var cache = new LRUCache<string>(10);
            for (int i = 0; i < 10; i++) cache.Put("k" + i, "v" + i);
            // Putting an existing key replaces its value in place, so a full cache of ten keeps
            // all ten keys.
            cache.Put("k5", "new");
            Assert.Equal("new", cache.Get("k5"));
            for (int i = 0; i < 10; i++) Assert.NotNull(cache.Get("k" + i));
        }
    }

    public class TreeHelperTests
    {
        public class Node : BusinessBase<Node>, ITreeNode
        {
            private readonly List<ITreeNode> _children = new List<ITreeNode>();
            public Node(int id, int? pid) { Id = id; Pid = pid; }
            public object Id { get; private set; }
            public object Pid { get; private set; }
            public ITreeNode ParentNode { get; set; }
            public IList<ITreeNode> ChildrenNodes { get { return _children; } }
            /// <summary>
            /// Links the child both ways and returns the parent, so a.Add(b).Add(d) puts both b and
            /// d under a.
            /// </summary>
            public Node Add(Node child) { child.ParentNode = this; _children.Add(child); return this; }
        }

        public class Nodes : BusinessListBase<Nodes, Node> { }

        [Fact]
        public void GetRecurChildrenIsDepthFirstInChildOrderAndRecurDeleteRemovesThem()
        {
            var a = new Node(1, null); var b = new Node(2, 1); var c = new Node(3, 2); var d = new Node(4, 1); var e = new Node(5, null);
            b.Add(c); a.Add(b).Add(d);
            // The walk starts with the node itself and goes depth first in child order: a, then b
            // and its child c, then d, giving ids 1, 2, 3, 4.
            Assert.Equal(new object[] { 1, 2, 3, 4 }, a.GetRecurChildren().Cast<ITreeNode>().Select(n => n.Id));

            var list = new Nodes { a, b, c, d, e };
            // Removes b and its descendant c from the list; a, d and the unrelated root e stay in
            // their order.
            b.RecurDelete(list);
            Assert.Equal(new[] { a, d, e }, list);
        }

        [Fact]
        public void PrevAndNextNodeUnderAParent()
        {
            var p = new Node(1, null); var x = new Node(2, 1); var y = new Node(3, 1);
            p.Add(x).Add(y);
            Assert.Same(y, x.NextNode());
            Assert.Same(x, y.PrevNode());
            Assert.Null(x.PrevNode());
            Assert.Null(y.NextNode());
        }

        [Fact]
        public void PrevAndNextNodeAmongRootsSkipItemsWithAPid()
        {
            // No ParentNode is set here, so siblings come from the list. Roots are the items
            // without a Pid, and c1, which sits between r1 and r2, is skipped.
            var r1 = new Node(1, null); var c1 = new Node(2, 1); var r2 = new Node(3, null); var c2 = new Node(4, 3);
            var list = new Nodes { r1, c1, r2, c2 };
            Assert.Same(r2, r1.NextNode());
            Assert.Same(r1, r2.PrevNode());
            Assert.Null(r1.PrevNode());
            Assert.Null(r2.NextNode());
        }
    }
}

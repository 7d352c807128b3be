// Stand-in for DevComponents.AdvTree's model: Node (a tree node with cells and child nodes), Cell,
// NodeCollection, CellCollection, ColumnHeader, ColumnWidth, ColumnHeaderCollection, NodeConnector,
// and the tree's event arguments, delegates and enumerations.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace DevComponents.AdvTree
{
    public enum eTreeAction { Code, Mouse, Keyboard, Expand, Collapse }
    public enum eNodeExpandVisibility { Auto, Visible, Hidden }
    public enum eExpandButtonType { Rectangle, Ellipse, Triangle, Image }

    public class Cell
    {
        private string _text = string.Empty;

        public Cell() { }

        public Cell(string text) { _text = text ?? string.Empty; }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; Parent?.TreeControl?.Invalidate(); }
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public Image Image { get; set; }
        public Node Parent { get; internal set; }
    }

    public class CellCollection : IEnumerable<Cell>
    {
        private readonly Node _owner;
        private readonly List<Cell> _list = new List<Cell>();

        internal CellCollection(Node owner) { _owner = owner; }

        public int Count { get { return _list.Count; } }
        public Cell this[int index] { get { return _list[index]; } }

        public int Add(Cell cell)
        {
            cell.Parent = _owner;
            _list.Add(cell);
            _owner.TreeControl?.Invalidate();
            return _list.Count - 1;
        }

        public void Remove(Cell cell) { if (_list.IndexOf(cell) > 0) _list.Remove(cell); _owner.TreeControl?.Invalidate(); }
        public void Clear() { _list.RemoveRange(1, _list.Count - 1); _owner.TreeControl?.Invalidate(); }

        public IEnumerator<Cell> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class NodeCollection : IEnumerable<Node>, IEnumerable
    {
        private readonly List<Node> _list = new List<Node>();
        private readonly Node _ownerNode;
        private readonly AdvTree _ownerTree;

        internal NodeCollection(Node owner) { _ownerNode = owner; }
        internal NodeCollection(AdvTree owner) { _ownerTree = owner; }

        private AdvTree Tree { get { return _ownerTree ?? _ownerNode?.TreeControl; } }

        public int Count { get { return _list.Count; } }
        public Node this[int index] { get { return _list[index]; } }

        /// <summary>The first node with the name, or null.</summary>
        public Node this[string name] { get { return _list.FirstOrDefault(n => n.Name == name); } }

        public int Add(Node node) { Insert(_list.Count, node); return _list.Count - 1; }

        public void Insert(int index, Node node)
        {
            node.Remove();
            node.ParentNode = _ownerNode;
            node.OwnerTree = _ownerTree;
            _list.Insert(index, node);
            Tree?.NodesChanged();
        }

        public void Remove(Node node)
        {
            if (!_list.Remove(node)) return;
            AdvTree tree = Tree;
            node.ParentNode = null;
            node.OwnerTree = null;
            tree?.NodeRemoved(node);
        }

        /// <summary>Orders the nodes by their text (culture-aware, case-insensitive).</summary>
        public void Sort()
        {
            _list.Sort((a, b) => string.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase));
            Tree?.NodesChanged();
        }

        public void Clear()
        {
            AdvTree tree = Tree;
            foreach (Node n in _list.ToArray()) { _list.Remove(n); n.ParentNode = null; n.OwnerTree = null; tree?.NodeRemoved(n); }
        }
        public int IndexOf(Node node) { return _list.IndexOf(node); }

        public IEnumerator<Node> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class Node : Component
    {
        private bool _expanded, _visible = true;
        private eNodeExpandVisibility _expandVisibility = eNodeExpandVisibility.Auto;

        public Node()
        {
            Nodes = new NodeCollection(this);
            Cells = new CellCollection(this);
            Cells.Add(new Cell());
            Selectable = true;
            ImageIndex = -1;
        }

        /// <summary>The node's own text, which is the text of its first cell.</summary>
        public string Text
        {
            get { return Cells[0].Text; }
            set { Cells[0].Text = value; }
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public object DataKey { get; set; }
        public NodeCollection Nodes { get; private set; }
        public CellCollection Cells { get; private set; }
        public bool Selectable { get; set; }
        public int ImageIndex { get; set; }
        public Image Image { get; set; }
        public ElementStyle Style { get; set; }
        public bool Checked { get; set; }
        public bool Enabled { get; set; } = true;
        public bool FullRowBackground { get; set; }

        internal Node ParentNode { get; set; }
        internal AdvTree OwnerTree { get; set; }

        public Node Parent { get { return ParentNode; } }

        /// <summary>The tree holding the node, or null.</summary>
        public AdvTree TreeControl { get { return OwnerTree ?? ParentNode?.TreeControl; } }

        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }

        public int Index { get { return Siblings == null ? -1 : Siblings.IndexOf(this); } }

        private NodeCollection Siblings { get { return ParentNode != null ? ParentNode.Nodes : OwnerTree?.Nodes; } }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; TreeControl?.NodesChanged(); }
        }

        public eNodeExpandVisibility ExpandVisibility
        {
            get { return _expandVisibility; }
            set { _expandVisibility = value; TreeControl?.Invalidate(); }
        }

        internal bool HasExpandButton
        {
            get { return _expandVisibility == eNodeExpandVisibility.Visible || (_expandVisibility == eNodeExpandVisibility.Auto && Nodes.Count > 0); }
        }

        public bool Expanded
        {
            get { return _expanded; }
            set { if (value) Expand(); else Collapse(); }
        }

        public void Expand() { Expand(eTreeAction.Code); }

        public void Expand(eTreeAction action)
        {
            if (_expanded) return;
            AdvTree tree = TreeControl;
            if (tree != null && !tree.RaiseBeforeExpand(this, action)) return;
            _expanded = true;
            tree?.NodesChanged();
            tree?.RaiseAfterExpand(this, action);
        }

        public void Collapse() { Collapse(eTreeAction.Code); }

        public void Collapse(eTreeAction action)
        {
            if (!_expanded) return;
            AdvTree tree = TreeControl;
            _expanded = false;
            tree?.NodesChanged();
            tree?.RaiseAfterCollapse(this, action);
        }

        public void Toggle() { if (_expanded) Collapse(); else Expand(); }

        /// <summary>Takes the node out of its parent or tree.</summary>
        public void Remove()
        {
            Siblings?.Remove(this);
        }

        public Node NextNode
        {
            get { NodeCollection s = Siblings; int i = s == null ? -1 : s.IndexOf(this); return i >= 0 && i + 1 < s.Count ? s[i + 1] : null; }
        }

        /// <summary>The node shown below this one, or null.</summary>
        public Node NextVisibleNode
        {
            get { List<Node> rows = TreeControl?.VisibleRows(); int i = rows == null ? -1 : rows.IndexOf(this); return i >= 0 && i + 1 < rows.Count ? rows[i + 1] : null; }
        }

        /// <summary>The node shown above this one, or null.</summary>
        public Node PrevVisibleNode
        {
            get { List<Node> rows = TreeControl?.VisibleRows(); int i = rows == null ? -1 : rows.IndexOf(this); return i > 0 ? rows[i - 1] : null; }
        }

        /// <summary>Where the node's row is shown in the tree, in client coordinates.</summary>
        public Rectangle Bounds { get { return TreeControl == null ? Rectangle.Empty : TreeControl.RowBounds(this); } }

        /// <summary>Expands the parents and scrolls the node into view.</summary>
        public void EnsureVisible()
        {
            for (Node p = ParentNode; p != null; p = p.ParentNode) p.Expand();
            TreeControl?.ScrollIntoView(this);
        }
    }

    public class ColumnWidth
    {
        private int _absolute = 100;
        internal ColumnHeader Owner { get; set; }

        public int Absolute
        {
            get { return _absolute; }
            set { _absolute = value; Owner?.OnSizeChanged(); }
        }

        public int Relative { get; set; }
    }

    public class ColumnHeader : Component
    {
        public ColumnHeader() { Width = new ColumnWidth { Owner = this }; Visible = true; SortingEnabled = true; }

        public string Text { get; set; }
        public string Name { get; set; }
        public Image Image { get; set; }
        public int MinimumWidth { get; set; }
        public bool SortingEnabled { get; set; }
        public bool Visible { get; set; }
        public ColumnWidth Width { get; private set; }
        public object Tag { get; set; }
        internal AdvTree Tree { get; set; }

        public event EventHandler HeaderSizeChanged;

        internal int DisplayWidth { get { return Math.Max(MinimumWidth, Width.Absolute); } }

        internal void OnSizeChanged()
        {
            HeaderSizeChanged?.Invoke(this, EventArgs.Empty);
            Tree?.Invalidate();
        }
    }

    public class ColumnHeaderCollection : IEnumerable<ColumnHeader>
    {
        private readonly AdvTree _tree;
        private readonly List<ColumnHeader> _list = new List<ColumnHeader>();

        internal ColumnHeaderCollection(AdvTree tree) { _tree = tree; }

        public int Count { get { return _list.Count; } }
        public ColumnHeader this[int index] { get { return _list[index]; } }
        public ColumnHeader this[string name] { get { return _list.FirstOrDefault(c => c.Name == name); } }

        public int Add(ColumnHeader column) { column.Tree = _tree; _list.Add(column); _tree.Invalidate(); return _list.Count - 1; }
        public void Remove(ColumnHeader column) { _list.Remove(column); _tree.Invalidate(); }
        public void Clear() { _list.Clear(); _tree.Invalidate(); }

        public IEnumerator<ColumnHeader> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class NodeConnector : Component
    {
        public NodeConnector() { LineColor = SystemColors.ControlDark; }

        public Color LineColor { get; set; }
    }

    public class ElementStyleCollection : IEnumerable<ElementStyle>
    {
        private readonly List<ElementStyle> _list = new List<ElementStyle>();

        public int Count { get { return _list.Count; } }
        public ElementStyle this[int index] { get { return _list[index]; } }
        public ElementStyle this[string name] { get { return _list.FirstOrDefault(s => s.Name == name); } }
        public int Add(ElementStyle style) { _list.Add(style); return _list.Count - 1; }
        public void Remove(ElementStyle style) { _list.Remove(style); }

        public IEnumerator<ElementStyle> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class AdvTreeNodeEventArgs : EventArgs
    {
        public AdvTreeNodeEventArgs(eTreeAction action, Node node) { Action = action; Node = node; }

        public eTreeAction Action { get; private set; }
        public Node Node { get; private set; }
    }

    public class AdvTreeNodeCancelEventArgs : AdvTreeNodeEventArgs
    {
        public AdvTreeNodeCancelEventArgs(eTreeAction action, Node node) : base(action, node) { }

        public bool Cancel { get; set; }
    }

    public class TreeNodeMouseEventArgs : EventArgs
    {
        public TreeNodeMouseEventArgs(Node node, MouseButtons button, int clicks, int x, int y)
        {
            Node = node;
            Button = button;
            Clicks = clicks;
            X = x;
            Y = y;
        }

        public Node Node { get; private set; }
        public MouseButtons Button { get; private set; }
        public int Clicks { get; private set; }
        public int X { get; private set; }
        public int Y { get; private set; }
    }

    public delegate void AdvTreeNodeEventHandler(object sender, AdvTreeNodeEventArgs e);
    public delegate void AdvTreeNodeCancelEventHandler(object sender, AdvTreeNodeCancelEventArgs e);
    public delegate void TreeNodeMouseEventHandler(object sender, TreeNodeMouseEventArgs e);
}

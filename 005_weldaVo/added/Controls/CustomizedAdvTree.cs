// WorkSiteEmailManagement.CustomizedAdvTree: the add-in's tree of filing locations, an
// AdvTree that tells its owner when the keyboard leaves the selectable nodes (Up on the first node, a node that cannot be
// selected) or a letter is typed, so the owner can move the focus back to its search box; and the node under the mouse.
using System;
using System.Windows.Forms;
using DevComponents.AdvTree;

namespace WorkSiteEmailManagement
{
    public class CustomizedAdvTree : DevComponents.AdvTree.AdvTree
    {
        /// <summary>Up was pressed on the first node.</summary>
        public event EventHandler UpKeyOnFirstItemPressed;

        /// <summary>The keyboard moved onto a node that cannot be selected (or past the last node).</summary>
        public event EventHandler NonSelectableItemReached;

        /// <summary>A letter or digit was typed in the tree.</summary>
        public event EventHandler LetterKeyPressed;

        /// <summary>The node under the mouse pointer, or null.</summary>
        public Node MouseOverNode { get; private set; }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            MouseOverNode = GetNodeAt(e.Location);
            base.OnMouseMove(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            MouseOverNode = null;
            base.OnMouseLeave(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            Node selected = SelectedNode;
            if (e.KeyCode == Keys.Up && selected != null && Nodes.Count > 0 && selected == Nodes[0])
            {
                UpKeyOnFirstItemPressed?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Down && selected != null && Nodes.Count > 0 && selected == Nodes[Nodes.Count - 1] && selected.Nodes.Count == 0)
            {
                NonSelectableItemReached?.Invoke(this, EventArgs.Empty);
                e.Handled = true;
                return;
            }
            if (!e.Control && !e.Alt && (char.IsLetterOrDigit((char)e.KeyValue)))
            {
                LetterKeyPressed?.Invoke(this, EventArgs.Empty);
            }
            base.OnKeyDown(e);
            if (SelectedNode != null && !SelectedNode.Selectable)
                NonSelectableItemReached?.Invoke(this, EventArgs.Empty);
        }
    }
}

// Stand-in for Xceed Grid's element basics: Borders, GridPaintEventArgs, VisualGridElement(State,
// Style), SortDirection, GroupMargin; Xceed.UI.GroupUIState; and the Xceed.Editors /
// Xceed.Grid.Editors namespaces that callers import.
using System;
using System.Drawing;

namespace Xceed.Grid
{
    public struct Borders
    {
        public Borders(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }

        public static readonly Borders Empty = new Borders(0, 0, 0, 0);
    }

    public class GridPaintEventArgs : EventArgs
    {
        public GridPaintEventArgs(Graphics graphics, Rectangle displayRectangle, Rectangle clientRectangle, int bottomBorderWidth)
        {
            Graphics = graphics;
            DisplayRectangle = displayRectangle;
            ClientRectangle = clientRectangle;
            BottomBorderWidth = bottomBorderWidth;
        }

        public Graphics Graphics { get; private set; }
        /// <summary>The element's area inside its borders.</summary>
        public Rectangle DisplayRectangle { get; private set; }
        /// <summary>The part of the display area that holds the element's content (right of any group indent).</summary>
        public Rectangle ClientRectangle { get; private set; }
        public int BottomBorderWidth { get; private set; }
    }

    public enum VisualGridElementState
    {
        Normal,
        Selected,
        InactiveSelected
    }

    public enum SortDirection
    {
        None,
        Ascending,
        Descending
    }

    public class VisualGridElementStyle
    {
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>An element with colours and a font that fall back to its parent's.</summary>
    public abstract class VisualGridElement
    {
        private Color _backColor = Color.Empty;
        private Color _foreColor = Color.Empty;
        private Font _font;

        internal abstract VisualGridElement ParentElement { get; }

        public abstract GridControl GridControl { get; }

        public Color BackColor
        {
            get { return _backColor.IsEmpty ? (ParentElement != null ? ParentElement.BackColor : GridControl?.BackColor ?? SystemColors.Window) : _backColor; }
            set { _backColor = value; GridControl?.Invalidate(); }
        }

        public Color ForeColor
        {
            get { return _foreColor.IsEmpty ? (ParentElement != null ? ParentElement.ForeColor : GridControl?.ForeColor ?? SystemColors.WindowText) : _foreColor; }
            set { _foreColor = value; GridControl?.Invalidate(); }
        }

        public Font Font
        {
            get { return _font ?? (ParentElement != null ? ParentElement.Font : GridControl?.Font ?? System.Windows.Forms.Control.DefaultFont); }
            set { _font = value; GridControl?.Invalidate(); }
        }

        internal Color OwnBackColor { get { return _backColor; } }
        internal Color OwnForeColor { get { return _foreColor; } }
        internal Font OwnFont { get { return _font; } }

        internal void CopyLook(VisualGridElement template)
        {
            _backColor = template._backColor;
            _foreColor = template._foreColor;
            _font = template._font;
        }

        /// <summary>The colours and font the element is drawn with in the given state.</summary>
        public virtual VisualGridElementStyle GetDisplayVisualStyle(VisualGridElementState state)
        {
            GridControl grid = GridControl;
            var style = new VisualGridElementStyle { BackColor = BackColor, ForeColor = ForeColor, Font = Font };
            if (grid != null && state == VisualGridElementState.Selected)
            {
                style.BackColor = grid.SelectionBackColor;
                style.ForeColor = grid.SelectionForeColor;
            }
            else if (grid != null && state == VisualGridElementState.InactiveSelected)
            {
                style.BackColor = grid.InactiveSelectionBackColor;
                style.ForeColor = grid.InactiveSelectionForeColor;
            }
            return style;
        }

        public Color GetDisplayBackColor()
        {
            return GetDisplayVisualStyle(DisplayState).BackColor;
        }

        internal virtual VisualGridElementState DisplayState { get { return VisualGridElementState.Normal; } }
    }

    /// <summary>The margin drawn left of a group's rows.</summary>
    public class GroupMargin
    {
        public GroupMargin() { Width = 12; Visible = true; }

        public int Width { get; set; }
        public bool Visible { get; set; }
        public Color BackColor { get; set; }
    }
}

namespace Xceed.UI
{
    /// <summary>The expanded/collapsed state of a group's expand button.</summary>
    public struct GroupUIState
    {
        public const int Expanded = 1;
        public const int Hot = 2;
        public const int Pressed = 4;

        private readonly int _state;

        public GroupUIState(int state) { _state = state; }

        public bool IsExpanded { get { return (_state & Expanded) != 0; } }
    }
}

namespace Xceed.Editors
{
    // The callers import this namespace but use none of its editors.
    internal static class NamespaceMarker { }
}

namespace Xceed.Grid.Editors
{
    // The callers import this namespace but use none of its cell editors.
    internal static class NamespaceMarker { }
}

// Stand-in for SourceGrid2 cells: ICellVirtual, Cells.Virtual.CellVirtual and the real cells
// Cells.Real.Cell, Link (a clickable text cell) and ColumnHeader (sorts the rows when clicked).
using System;
using SourceGrid2.VisualModels;

namespace SourceGrid2.Cells
{
    public interface ICellVirtual
    {
        VisualModelBase VisualModel { get; set; }
        string GetDisplayText(Position position);
    }
}

namespace SourceGrid2.Cells.Virtual
{
    public abstract class CellVirtual : ICellVirtual
    {
        private VisualModelBase _visualModel = Common.Default;

        public VisualModelBase VisualModel
        {
            get { return _visualModel; }
            set { _visualModel = value ?? Common.Default; }
        }

        public abstract object GetValue(Position position);

        public virtual string GetDisplayText(Position position)
        {
            object value = GetValue(position);
            return value == null ? string.Empty : value.ToString();
        }

        /// <summary>Called when the user clicks the cell.</summary>
        public virtual void OnClick(PositionEventArgs e) { }
    }
}

namespace SourceGrid2.Cells.Real
{
    public class Cell : Virtual.CellVirtual
    {
        private Grid _grid;

        public Cell() { }

        public Cell(object value) { Value = value; }

        public object Value { get; set; }
        public object Tag { get; set; }
        public string ToolTipText { get; set; }

        /// <summary>The grid holding the cell, or null.</summary>
        public Grid Grid
        {
            get { return _grid; }
            internal set { _grid = value; }
        }

        /// <summary>The cell's position in its grid.</summary>
        public Position Range { get { return _grid == null ? Position.Empty : _grid.PositionOf(this); } }

        public override object GetValue(Position position) { return Value; }
    }

    public class Link : Cell
    {
        public Link(object value, PositionEventHandler click) : base(value)
        {
            if (click != null) Click += click;
        }

        public event PositionEventHandler Click;

        public override void OnClick(PositionEventArgs e)
        {
            Click?.Invoke(this, e);
        }
    }

    public class ColumnHeader : Cell
    {
        public ColumnHeader(object value) : base(value) { }

        public bool SortAscending { get; private set; }

        /// <summary>Sorts the grid's scrollable rows by this column, alternating the direction.</summary>
        public override void OnClick(PositionEventArgs e)
        {
            if (Grid == null) return;
            SortAscending = !SortAscending;
            Grid.SortRangeRows(Grid.FixedRows, Grid.Rows.Count - 1, e.Position.Column, SortAscending);
        }
    }
}

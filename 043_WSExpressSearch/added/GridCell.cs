// The result grid's text cell: one row of the express search results,
// its Tag the object ID, its Value the shown name, its ToolTipText the mini profile.
namespace WSExpressSearch
{
    public class GridCell : SourceGrid2.Cells.Real.Cell
    {
    }
}

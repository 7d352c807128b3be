// The list-view column sorter WsDocumentsUserControl.cs uses (namespace Jaldenex.Worksite.ListViewSorter).
using System.Collections;
using System.Windows.Forms;

namespace Jaldenex.Worksite.ListViewSorter
{
	/// <summary>Sorts list view items by the text of one column, ascending or descending.</summary>
	public class ListViewColumnSorter : IComparer
	{
		private readonly CaseInsensitiveComparer _comparer = new CaseInsensitiveComparer();

		public ListViewColumnSorter()
		{
			SortColumn = 0;
			Order = SortOrder.None;
		}

		public int SortColumn { get; set; }

		public SortOrder Order { get; set; }

		public int Compare(object x, object y)
		{
			ListViewItem a = (ListViewItem)x;
			ListViewItem b = (ListViewItem)y;
			string ta = SortColumn < a.SubItems.Count ? a.SubItems[SortColumn].Text : string.Empty;
			string tb = SortColumn < b.SubItems.Count ? b.SubItems[SortColumn].Text : string.Empty;
			int result = _comparer.Compare(ta, tb);
			if (Order == SortOrder.Ascending)
				return result;
			if (Order == SortOrder.Descending)
				return -result;
			return 0;
		}
	}
}

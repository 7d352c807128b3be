using System;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWWorkspaceSearchView
#else
    public interface IWWorkspaceSearchView
#endif
    {
        event EventHandler SearchTextChanged;
        event EventHandler ItemSelected;
        event EventHandler Expand;
        event EventHandler HideRequest;

        string SearchText { get; set; }
        ITreeListViewItem SelectedItem { get; }

        void Clear();

        void Remove(ITreeListViewItem item);
        System.Windows.Forms.ListView.ColumnHeaderCollection Columns { get; }
        ITreeListViewItem AddItem(string text, int imageindex, object context);
    }
}

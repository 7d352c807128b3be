/*
 * Describes one node of a tree list view: it holds a value, a path, a parent and a context object,
 * and can add, remove, clear and expand child items.
 */
using System.Drawing;

namespace weldaVo.IWInterfaces
{
    public interface ITreeListViewItem
    {
        string Value { get; }

        string FullPath { get; }

        ITreeListViewItem Parent { get; }

        object Context { get; }

        ITreeListViewItem[] Items { get; }

        ITreeListViewItem AddItem(string value, int imageindex, object context);

        void AddSubItem(string value);

        void Expand();

        void Clear();

        void Remove(ITreeListViewItem item);

        Font Font { get; set; }
    }
}

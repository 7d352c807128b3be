// Stand-in for DevComponents.DotNetBar items: BaseItem, SubItemsCollection, PopupItem, ButtonItem,
// LabelItem, ItemContainer and DotNetBarManager's popup event types. Items are plain components;
// the control that shows them (ButtonX popup, ItemPanel) turns them into Windows Forms menu items or
// controls, and a click raises the item's Click.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class SubItemsCollection : IEnumerable<BaseItem>, IEnumerable
    {
        private readonly List<BaseItem> _list = new List<BaseItem>();
        private readonly BaseItem _owner;

        public SubItemsCollection(BaseItem owner) { _owner = owner; }

        internal event EventHandler Changed;

        public int Count { get { return _list.Count; } }

        public BaseItem this[int index] { get { return _list[index]; } }

        /// <summary>The item with the name, or null.</summary>
        public BaseItem this[string name] { get { return _list.FirstOrDefault(i => i.Name == name); } }

        public int Add(BaseItem item) { Insert(_list.Count, item); return _list.Count - 1; }

        public void AddRange(BaseItem[] items) { foreach (BaseItem i in items) Add(i); }

        public void Insert(int index, BaseItem item)
        {
            item.Parent = _owner;
            _list.Insert(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void Remove(BaseItem item)
        {
            if (!_list.Remove(item)) return;
            item.Parent = null;
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public void RemoveAt(int index) { Remove(_list[index]); }

        public void Clear()
        {
            foreach (BaseItem i in _list) i.Parent = null;
            _list.Clear();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<BaseItem> GetEnumerator() { return _list.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _list.GetEnumerator(); }
    }

    public class BaseItem : Component
    {
        private string _text = string.Empty;
        private bool _visible = true, _enabled = true;

        public BaseItem()
        {
            SubItems = new SubItemsCollection(this);
            SubItems.Changed += (s, e) => OnChanged();
        }

        public string Name { get; set; }
        public object Tag { get; set; }
        public string Tooltip { get; set; }
        public bool BeginGroup { get; set; }

        public string Text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; OnChanged(); }
        }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; OnChanged(); }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnChanged(); }
        }

        public BaseItem Parent { get; internal set; }

        /// <summary>The control that shows this item, when one does.</summary>
        internal Control HostControl { get; set; }

        private bool _focused;

        /// <summary>Whether the item has the keyboard focus in the control showing it.</summary>
        public bool Focused { get { return HostControl != null ? HostControl.Focused : _focused; } }

        public void Focus()
        {
            _focused = true;
            HostControl?.Focus();
        }

        public void ReleaseFocus()
        {
            _focused = false;
            if (HostControl != null && HostControl.Focused) HostControl.Parent?.Focus();
        }

        public bool IsMouseOver { get; internal set; }

        public Size Size { get; set; }
        public eDotNetBarStyle Style { get; set; }
        public bool ThemeAware { get; set; }

        public SubItemsCollection SubItems { get; private set; }

        public event EventHandler Click;

        /// <summary>Raised when text, visibility, state or sub-items change, so the showing control can update.</summary>
        internal event EventHandler Changed;

        protected internal void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
            Parent?.OnChanged();
        }

        /// <summary>Runs the item as if the user clicked it.</summary>
        public virtual void RaiseClick()
        {
            if (Enabled) OnClick();
        }

        protected virtual void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Menu items for this item and its sub-items (separators before BeginGroup items).</summary>
        internal virtual IEnumerable<ToolStripItem> ToToolStripItems()
        {
            var menu = new ToolStripMenuItem(Text) { Enabled = Enabled, Tag = this, ToolTipText = Tooltip };
            foreach (ToolStripItem child in SubItemsToToolStripItems(SubItems)) menu.DropDownItems.Add(child);
            if (SubItems.Count == 0) menu.Click += (s, e) => RaiseClick();
            yield return menu;
        }

        internal static List<ToolStripItem> SubItemsToToolStripItems(IEnumerable<BaseItem> items)
        {
            var result = new List<ToolStripItem>();
            foreach (BaseItem item in items)
            {
                if (!item.Visible) continue;
                if (item.BeginGroup && result.Count > 0) result.Add(new ToolStripSeparator());
                result.AddRange(item.ToToolStripItems());
            }
            return result;
        }
    }

    public class PopupItem : BaseItem
    {
        public PopupItem() { }

        private ContextMenuStrip _popup;

        public ePopupType PopupType { get; set; }
        public bool AutoExpandOnClick { get; set; }
        public bool AutoCollapseOnClick { get; set; } = true;
        public bool AutoExpand { get; set; }
        public bool ShowSubItems { get; set; } = true;

        public event DotNetBarManager.PopupOpenEventHandler PopupOpen;

        internal bool RaisePopupOpen()
        {
            var e = new PopupOpenEventArgs();
            PopupOpen?.Invoke(this, e);
            return !e.Cancel;
        }

        /// <summary>Whether the item's sub-items are dropped down (under the control showing it).</summary>
        public bool Expanded
        {
            get { return _popup != null && _popup.Visible; }
            set
            {
                if (!value) { _popup?.Close(); return; }
                if (Expanded || HostControl == null || !RaisePopupOpen()) return;
                _popup?.Dispose();
                _popup = new ContextMenuStrip();
                _popup.Items.AddRange(SubItemsToToolStripItems(SubItems).ToArray());
                _popup.Show(HostControl, new Point(0, HostControl.Height));
            }
        }

        protected override void OnClick()
        {
            if (AutoExpandOnClick && SubItems.Count > 0 && HostControl != null) { Expanded = true; return; }
            base.OnClick();
        }

        internal override IEnumerable<ToolStripItem> ToToolStripItems()
        {
            var menu = (ToolStripMenuItem)base.ToToolStripItems().First();
            if (SubItems.Count > 0)
                menu.DropDownOpening += (s, e) => RaisePopupOpen();
            yield return menu;
        }
    }

    public class ButtonItem : PopupItem
    {
        private bool _checked;

        public ButtonItem() { }

        public Image Image { get; set; }
        public eButtonStyle ButtonStyle { get; set; }
        public eHotTrackingStyle HotTrackingStyle { get; set; }
        public bool AutoCheckOnClick { get; set; }
        public eButtonColor ColorTable { get; set; }
        public bool SplitButton { get; set; }

        public event EventHandler CheckedChanged;

        public bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value) return;
                _checked = value;
                OnChanged();
                CheckedChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnClick()
        {
            if (AutoCheckOnClick) Checked = !Checked;
            base.OnClick();
        }

        internal override IEnumerable<ToolStripItem> ToToolStripItems()
        {
            var menu = (ToolStripMenuItem)base.ToToolStripItems().First();
            menu.Checked = Checked;
            menu.Image = Image;
            yield return menu;
        }
    }

    public class LabelItem : BaseItem
    {
        public LabelItem() { }

        public eBorderSide BorderSide { get; set; }
        public Color SingleLineColor { get; set; }
        public Image Image { get; set; }

        internal override IEnumerable<ToolStripItem> ToToolStripItems()
        {
            yield return new ToolStripLabel(Text) { Tag = this };
        }
    }

    public class ItemContainer : BaseItem
    {
        public ItemContainer()
        {
            BackgroundStyle = new ElementStyle();
            TitleStyle = new ElementStyle();
        }

        public ElementStyle BackgroundStyle { get; private set; }
        public ElementStyle TitleStyle { get; private set; }
        public bool MultiLine { get; set; }

        internal override IEnumerable<ToolStripItem> ToToolStripItems()
        {
            return SubItemsToToolStripItems(SubItems);
        }
    }

    public class PopupOpenEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    /// <summary>Colours of a control's parts.</summary>
    public class ColorScheme
    {
        public Color BarBackground { get; set; } = SystemColors.Control;
    }

    public class DotNetBarManager
    {
        public delegate void PopupOpenEventHandler(object sender, PopupOpenEventArgs e);
    }
}

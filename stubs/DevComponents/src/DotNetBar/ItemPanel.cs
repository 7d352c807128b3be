// Stand-in for DevComponents.DotNetBar.ItemPanel: a panel showing its items as controls (a label
// per LabelItem, a flat button per ButtonItem that raises the item's Click), top to bottom.
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class ItemPanel : FlowLayoutPanel
    {
        private readonly ItemContainer _root = new ItemContainer();

        public ItemPanel()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
            BackgroundStyle = new ElementStyle();
            _root.Changed += (s, e) => RebuildItems();
        }

        public SubItemsCollection Items { get { return _root.SubItems; } }
        public ElementStyle BackgroundStyle { get; private set; }
        public eDotNetBarStyle Style { get; set; }
        public string LicenseKey { get; set; }
        public bool ContainerControlProcessDialogKey { get; set; }
        public bool DragDropSupport { get; set; }
        public bool FadeEffect { get; set; }
        public bool FitButtonsToContainerWidth { get; set; }

        /// <summary>Raised with the item as sender when one of the items is clicked.</summary>
        public event EventHandler ItemClick;

        private void RebuildItems()
        {
            SuspendLayout();
            foreach (Control c in Controls.Cast<Control>().ToArray())
            {
                if (c.Tag is BaseItem item) item.HostControl = null;
                c.Dispose();
            }
            Controls.Clear();
            AddItems(_root.SubItems);
            ResumeLayout();
        }

        private void AddItems(SubItemsCollection items)
        {
            foreach (BaseItem item in items)
            {
                if (!item.Visible) continue;
                if (item is ItemContainer) { AddItems(item.SubItems); continue; }
                Control c;
                if (item is LabelItem)
                    c = new Label { Text = item.Text, AutoSize = true, Enabled = item.Enabled };
                else
                {
                    BaseItem clicked = item;
                    var b = new Button { Text = item.Text, FlatStyle = FlatStyle.Flat, AutoSize = true, Enabled = item.Enabled, TextAlign = ContentAlignment.MiddleLeft, Image = (item as ButtonItem)?.Image, TextImageRelation = TextImageRelation.ImageBeforeText };
                    b.FlatAppearance.BorderSize = 0;
                    b.Click += (s, e) => { clicked.RaiseClick(); ItemClick?.Invoke(clicked, e); };
                    b.MouseEnter += (s, e) => clicked.IsMouseOver = true;
                    b.MouseLeave += (s, e) => clicked.IsMouseOver = false;
                    if (FitButtonsToContainerWidth) { b.AutoSize = false; b.Width = ClientSize.Width - b.Margin.Horizontal; }
                    c = b;
                }
                c.Tag = item;
                item.HostControl = c;
                Controls.Add(c);
            }
        }
    }
}

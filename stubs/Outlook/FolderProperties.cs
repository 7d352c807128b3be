// Stands in for Outlook's folder Properties dialog: opened on a folder, it raises the namespace's OptionsPagesAdd so
// add-ins add their pages (PropertyPages.Add), shows them as tabs, and on OK or Apply applies each page that says it
// changed (PropertyPage.Dirty, Apply); Cancel closes it.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Microsoft.Office.Interop.Outlook
{
    public partial class NameSpaceClass : NameSpaceEvents_Event
    {
        event NameSpaceEvents_OptionsPagesAddEventHandler OptionsPagesAdd_;
        event NameSpaceEvents_OptionsPagesAddEventHandler NameSpaceEvents_Event.OptionsPagesAdd { add { OptionsPagesAdd_ += value; } remove { OptionsPagesAdd_ -= value; } }

        /// <summary>The user opens the folder's Properties dialog (the add-ins add their pages first); returns when it closes.</summary>
        public DialogResult ShowFolderProperties(MAPIFolder folder)
        {
            using (var dialog = new FolderPropertiesDialog(folder))
            {
                OptionsPagesAdd_?.Invoke(dialog.Pages, folder);
                return dialog.ShowDialog();
            }
        }
    }

    public class PropertyPagesClass : PropertyPages
    {
        readonly Application app;
        readonly TabControl tabs;
        internal readonly List<object> List = new List<object>();

        internal PropertyPagesClass(Application app, TabControl tabs) { this.app = app; this.tabs = tabs; }

        public Application Application => app;
        public int Count => List.Count;
        public object Item(object Index) => List[System.Convert.ToInt32(Index) - 1];

        public void Add(object Page, string Title)
        {
            var tab = new TabPage(Title);
            var control = (Control)Page;
            control.Dock = DockStyle.Fill;
            tab.Controls.Add(control);
            tabs.TabPages.Add(tab);
            List.Add(Page);
        }

        public void Remove(object Index)
        {
            int i = System.Convert.ToInt32(Index) - 1;
            tabs.TabPages.RemoveAt(i);
            List.RemoveAt(i);
        }
    }

    public class FolderPropertiesDialog : Form
    {
        readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
        internal readonly PropertyPagesClass Pages;

        public FolderPropertiesDialog(MAPIFolder folder)
        {
            Text = folder.Name + " Properties";
            Size = new System.Drawing.Size(520, 600);
            Pages = new PropertyPagesClass(folder.Application, tabs);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var apply = new Button { Text = "&Apply" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            apply.Click += (s, e) => ApplyPages();
            ok.Click += (s, e) => ApplyPages();
            buttons.Controls.AddRange(new Control[] { apply, cancel, ok });
            Controls.Add(tabs);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        void ApplyPages()
        {
            foreach (PropertyPage page in Pages.List.OfType<PropertyPage>().Where(p => p.Dirty))
                page.Apply();
        }
    }
}

// The lookups of DMS.CustomLookup: each lists the values of one profile field of the
// database (custom fields through the database's custom attributes, children of the parent value for Custom2 and
// Custom30, the database's users for the author) and lets the user pick one. The pick is returned as
// { alias, description }; Cancel sets the cancel flag and returns null.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public partial class DMS
    {
        private string[] Custom1Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom1, null); }
        private string[] Custom2Lookup(string parent, IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom2, parent); }
        private string[] Custom3Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom3, null); }
        private string[] Custom4Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom4, null); }
        private string[] Custom5Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom5, null); }
        private string[] Custom6Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom6, null); }
        private string[] Custom7Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom7, null); }
        private string[] Custom8Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom8, null); }
        private string[] Custom9Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom9, null); }
        private string[] Custom10Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom10, null); }
        private string[] Custom11Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom11, null); }
        private string[] Custom12Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom12, null); }
        private string[] Custom29Lookup(IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom29, null); }
        private string[] Custom30Lookup(string parent, IManDatabase db) { return AttributeLookup(db, imProfileAttributeID.imProfileCustom30, parent); }

        private string[] AuthorLookup(IManDatabase db)
        {
            List<string[]> rows = new List<string[]>();
            IManUsers users = db.SearchUsers("", imSearchAttributeType.imContains, true);
            if (users != null)
            {
                for (int i = 1; i <= users.Count; i++)
                {
                    IManUser user = users.ItemByIndex(i);
                    rows.Add(new string[] { user.Name, user.FullName });
                }
            }
            return Pick(db, rows);
        }

        /// <summary>The values of a custom field (the children of the parent's value for the child fields).</summary>
        private string[] AttributeLookup(IManDatabase db, imProfileAttributeID field, string parent)
        {
            IManCustomAttributes attributes;
            if (!string.IsNullOrEmpty(parent))
            {
                imProfileAttributeID parentField = field == imProfileAttributeID.imProfileCustom30 ? imProfileAttributeID.imProfileCustom29 : imProfileAttributeID.imProfileCustom1;
                IManCustomAttributes parents = db.SearchCustomAttributes(parent, parentField, imSearchAttributeType.imMatchExact, imSearchEnabledDisabled.imSearchEnabledOnly, false);
                if (parents == null || parents.Count == 0)
                    return Pick(db, new List<string[]>());
                attributes = parents.ItemByIndex(1).GetChildList("", imSearchAttributeType.imContains, imSearchEnabledDisabled.imSearchEnabledOnly, true);
            }
            else
            {
                attributes = db.SearchCustomAttributes("", field, imSearchAttributeType.imContains, imSearchEnabledDisabled.imSearchEnabledOnly, true);
            }
            List<string[]> rows = new List<string[]>();
            if (attributes != null)
            {
                for (int i = 1; i <= attributes.Count; i++)
                {
                    IManCustomAttribute attribute = attributes.ItemByIndex(i);
                    rows.Add(new string[] { attribute.Name, attribute.Description });
                }
            }
            return Pick(db, rows);
        }

        /// <summary>Shows the values; the chosen row, or null (cancel set) when the user cancels.</summary>
        private string[] Pick(IManDatabase db, List<string[]> rows)
        {
            cancel = false;
            using (Form form = new Form())
            using (ListView list = new ListView())
            using (Button ok = new Button())
            using (Button cancelButton = new Button())
            {
                form.Text = db.Name;
                form.ClientSize = new Size(360, 300);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                list.View = View.Details;
                list.FullRowSelect = true;
                list.MultiSelect = false;
                list.HideSelection = false;
                list.Columns.Add("Alias", 120);
                list.Columns.Add("Description", 220);
                list.SetBounds(6, 6, 348, 254);
                foreach (string[] row in rows)
                    list.Items.Add(new ListViewItem(row));
                if (list.Items.Count > 0)
                    list.Items[0].Selected = true;
                list.DoubleClick += delegate { form.DialogResult = DialogResult.OK; };
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(198, 268, 75, 24);
                cancelButton.Text = WorkSiteEmailManagement.Properties.Resources.CancelButton ?? "Cancel";
                cancelButton.DialogResult = DialogResult.Cancel;
                cancelButton.SetBounds(279, 268, 75, 24);
                form.Controls.AddRange(new Control[] { list, ok, cancelButton });
                form.AcceptButton = ok;
                form.CancelButton = cancelButton;
                if (form.ShowDialog() != DialogResult.OK || list.SelectedItems.Count == 0)
                {
                    cancel = true;
                    return null;
                }
                custDB = db.Name;
                ListViewItem item = list.SelectedItems[0];
                return new string[] { item.SubItems[0].Text, item.SubItems.Count > 1 ? item.SubItems[1].Text : string.Empty };
            }
        }
    }
}

// "General" page of the preferences: how many recent searches the query box keeps (the
// RecentSearchItemstoPersist value that QueryBox reads).
using System;
using System.Windows.Forms;
using Com.Jaldenex.WorkSite.weldaVo;
using Jaldenex.Worksite.Common;
using Jaldenex.Worksite.Search;
using Microsoft.Win32;

namespace Jaldenex.Worksite.Windows
{
    public class GeneralUserControl : UserControl, ISearchPreference
    {
        private const string ExpressSearchKey = @"Software\Jaldenex\WorkSite\8.0\ExpressSearch";
        private const string RecentItemsValue = "RecentSearchItemstoPersist";
        private Label lblRecentSearches;
        private NumericUpDown nmRecentSearches;

        public GeneralUserControl()
        {
            this.lblRecentSearches = new Label();
            this.nmRecentSearches = new NumericUpDown();
            this.SuspendLayout();
            this.lblRecentSearches.Location = new System.Drawing.Point(8, 26);
            this.lblRecentSearches.Size = new System.Drawing.Size(200, 20);
            this.lblRecentSearches.Text = "Recent searches to keep:";
            this.nmRecentSearches.Location = new System.Drawing.Point(210, 24);
            this.nmRecentSearches.Size = new System.Drawing.Size(70, 20);
            this.nmRecentSearches.Minimum = 0;
            this.nmRecentSearches.Maximum = 50;
            this.Controls.Add(this.lblRecentSearches);
            this.Controls.Add(this.nmRecentSearches);
            this.Size = new System.Drawing.Size(500, 240);
            this.ResumeLayout(false);
        }

        public void SetCurrentSession(IManSession session)
        {
        }

        public void LoadControl()
        {
            int count = CommonData.MAXITEMSINRECENTSEARCH;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ExpressSearchKey))
            {
                if (key != null && key.GetValue(RecentItemsValue) is int)
                    count = (int)key.GetValue(RecentItemsValue);
            }
            nmRecentSearches.Value = Math.Max(nmRecentSearches.Minimum, Math.Min(nmRecentSearches.Maximum, count));
        }

        public void ApplyChanges()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ExpressSearchKey))
                key.SetValue(RecentItemsValue, (int)nmRecentSearches.Value, RegistryValueKind.DWord);
            CommonData.MAXITEMSINRECENTSEARCH = (int)nmRecentSearches.Value;
        }
    }
}

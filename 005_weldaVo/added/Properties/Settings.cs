// WorkSiteEmailManagement.Properties.Settings (the designer class of the add-in's Settings.settings): user-scoped
// sizes of the filing pane, kept between sessions by ApplicationSettingsBase.
namespace WorkSiteEmailManagement.Properties
{
    using System.Configuration;

    internal sealed class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;


        [UserScopedSetting]
        [DefaultSettingValue("150")]
        public uint EMail_FilingEdit
        {
            get { return (uint)this["EMail_FilingEdit"]; }
            set { this["EMail_FilingEdit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public uint EMail_FilingTreeColumn
        {
            get { return (uint)this["EMail_FilingTreeColumn"]; }
            set { this["EMail_FilingTreeColumn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public uint EMail_FilingTreeHeight
        {
            get { return (uint)this["EMail_FilingTreeHeight"]; }
            set { this["EMail_FilingTreeHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public uint EMail_FilingTreeWidth
        {
            get { return (uint)this["EMail_FilingTreeWidth"]; }
            set { this["EMail_FilingTreeWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("150")]
        public uint Filing_Edit
        {
            get { return (uint)this["Filing_Edit"]; }
            set { this["Filing_Edit"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public uint Filing_TreeColumn
        {
            get { return (uint)this["Filing_TreeColumn"]; }
            set { this["Filing_TreeColumn"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("200")]
        public uint Filing_TreeHeight
        {
            get { return (uint)this["Filing_TreeHeight"]; }
            set { this["Filing_TreeHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public uint Filing_TreeWidth
        {
            get { return (uint)this["Filing_TreeWidth"]; }
            set { this["Filing_TreeWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("300")]
        public uint ResultWindowWidth
        {
            get { return (uint)this["ResultWindowWidth"]; }
            set { this["ResultWindowWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public uint ToolbarSize
        {
            get { return (uint)this["ToolbarSize"]; }
            set { this["ToolbarSize"] = value; }
        }
    }
}

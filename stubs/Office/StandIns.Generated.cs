// Generated stand-in members (property values kept in memory; methods the stand-in does not model throw NotSupportedException).
// Stands in for the host program objects named by the interfaces they implement.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Core
{
    public partial class RibbonControl : StandInObject, IRibbonControl
    {
        public string Id { get => Get<string>("Id"); }
        public object Context { get => Get<object>("Context"); }
        public string Tag { get => Get<string>("Tag"); }
    }

    public partial class RibbonUI : StandInObject, IRibbonUI
    {

    }

    public partial class CTPFactory : StandInObject, ICTPFactory
    {

    }

    public partial class CustomTaskPaneClass : StandInObject, CustomTaskPane
    {
        public string Title { get => Get<string>("Title"); }
        public object Application { get => Get<object>("Application"); }
        public object Window { get => Get<object>("Window"); }
        public object ContentControl { get => Get<object>("ContentControl"); }
        public int Height { get => Get<int>("Height"); set => Set("Height", value); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
        public MsoCTPDockPositionRestrict DockPositionRestrict { get => Get<MsoCTPDockPositionRestrict>("DockPositionRestrict"); set => Set("DockPositionRestrict", value); }
        public event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
        public event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;
    }

    public partial class COMAddInClass : StandInObject, COMAddIn
    {
        public string Description { get => Get<string>("Description"); set => Set("Description", value); }
        public string ProgId { get => Get<string>("ProgId"); }
        public string Guid { get => Get<string>("Guid"); }
        public bool Connect { get => Get<bool>("Connect"); set => Set("Connect", value); }
        public object Object { get => Get<object>("Object"); set => Set("Object", value); }
        public object Parent { get => Get<object>("Parent"); }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class COMAddInsClass : StandInObject, COMAddIns
    {
        public void Update() { }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class CommandBarsClass : StandInObject, CommandBars
    {
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class CommandBarClass : StandInObject, CommandBar
    {
        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public bool Enabled { get => Get<bool>("Enabled"); set => Set("Enabled", value); }
        public MsoBarPosition Position { get => Get<MsoBarPosition>("Position"); set => Set("Position", value); }
        public MsoBarProtection Protection { get => Get<MsoBarProtection>("Protection"); set => Set("Protection", value); }
        public int RowIndex { get => Get<int>("RowIndex"); set => Set("RowIndex", value); }
        public int Left { get => Get<int>("Left"); set => Set("Left", value); }
        public int Top { get => Get<int>("Top"); set => Set("Top", value); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
        public int Height { get => Get<int>("Height"); set => Set("Height", value); }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class CommandBarControlsClass : StandInObject, CommandBarControls
    {
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class CommandBarControlClass : StandInObject, CommandBarControl
    {
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public bool BeginGroup { get => Get<bool>("BeginGroup"); set => Set("BeginGroup", value); }
        public bool Enabled { get => Get<bool>("Enabled"); set => Set("Enabled", value); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public string Tag { get => Get<string>("Tag"); set => Set("Tag", value); }
        public string TooltipText { get => Get<string>("TooltipText"); set => Set("TooltipText", value); }
        public string OnAction { get => Get<string>("OnAction"); set => Set("OnAction", value); }
        public string Parameter { get => Get<string>("Parameter"); set => Set("Parameter", value); }
        public int Id { get => Get<int>("Id"); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
        public MsoControlType Type { get => Get<MsoControlType>("Type"); }
        public CommandBar Parent { get => Get<CommandBar>("Parent"); }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class CommandBarButtonClass : StandInObject, CommandBarButton
    {
        public MsoButtonStyle Style { get => Get<MsoButtonStyle>("Style"); set => Set("Style", value); }
        public int FaceId { get => Get<int>("FaceId"); set => Set("FaceId", value); }
        public bool BuiltInFace { get => Get<bool>("BuiltInFace"); set => Set("BuiltInFace", value); }
        public int State { get => Get<int>("State"); set => Set("State", value); }
        public string ShortcutText { get => Get<string>("ShortcutText"); set => Set("ShortcutText", value); }
        public stdole.IPictureDisp Picture { get => Get<stdole.IPictureDisp>("Picture"); set => Set("Picture", value); }
        public stdole.IPictureDisp Mask { get => Get<stdole.IPictureDisp>("Mask"); set => Set("Mask", value); }
        public event _CommandBarButtonEvents_ClickEventHandler Click;
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public bool BeginGroup { get => Get<bool>("BeginGroup"); set => Set("BeginGroup", value); }
        public bool Enabled { get => Get<bool>("Enabled"); set => Set("Enabled", value); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public string Tag { get => Get<string>("Tag"); set => Set("Tag", value); }
        public string TooltipText { get => Get<string>("TooltipText"); set => Set("TooltipText", value); }
        public string OnAction { get => Get<string>("OnAction"); set => Set("OnAction", value); }
        public string Parameter { get => Get<string>("Parameter"); set => Set("Parameter", value); }
        public int Id { get => Get<int>("Id"); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
        public MsoControlType Type { get => Get<MsoControlType>("Type"); }
        public CommandBar Parent { get => Get<CommandBar>("Parent"); }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class CommandBarPopupClass : StandInObject, CommandBarPopup
    {
        public string Caption { get => Get<string>("Caption"); set => Set("Caption", value); }
        public bool BeginGroup { get => Get<bool>("BeginGroup"); set => Set("BeginGroup", value); }
        public bool Enabled { get => Get<bool>("Enabled"); set => Set("Enabled", value); }
        public bool Visible { get => Get<bool>("Visible"); set => Set("Visible", value); }
        public string Tag { get => Get<string>("Tag"); set => Set("Tag", value); }
        public string TooltipText { get => Get<string>("TooltipText"); set => Set("TooltipText", value); }
        public string OnAction { get => Get<string>("OnAction"); set => Set("OnAction", value); }
        public string Parameter { get => Get<string>("Parameter"); set => Set("Parameter", value); }
        public int Id { get => Get<int>("Id"); }
        public int Width { get => Get<int>("Width"); set => Set("Width", value); }
        public MsoControlType Type { get => Get<MsoControlType>("Type"); }
        public CommandBar Parent { get => Get<CommandBar>("Parent"); }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class FileDialogSelectedItemsClass : StandInObject, FileDialogSelectedItems
    {

    }

    public partial class FileDialogClass : StandInObject, FileDialog
    {
        public string Title { get => Get<string>("Title"); set => Set("Title", value); }
        public string InitialFileName { get => Get<string>("InitialFileName"); set => Set("InitialFileName", value); }
        public bool AllowMultiSelect { get => Get<bool>("AllowMultiSelect"); set => Set("AllowMultiSelect", value); }
        public FileDialogSelectedItems SelectedItems { get => Get<FileDialogSelectedItems>("SelectedItems"); }
        public MsoFileDialogType DialogType { get => Get<MsoFileDialogType>("DialogType"); }
        public FileDialogFilters Filters { get => Get<FileDialogFilters>("Filters"); }
        public int FilterIndex { get => Get<int>("FilterIndex"); set => Set("FilterIndex", value); }
        public void Execute() { }
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

    public partial class FileDialogFiltersClass : StandInObject, FileDialogFilters
    {

    }

    public partial class FileDialogFilterClass : StandInObject, FileDialogFilter
    {
        public string Extensions { get => Get<string>("Extensions"); }
        public string Description { get => Get<string>("Description"); }
    }

    public partial class DocumentPropertyClass : StandInObject, DocumentProperty
    {
        public string Name { get => Get<string>("Name"); set => Set("Name", value); }
        public object Value { get => Get<object>("Value"); set => Set("Value", value); }
        public MsoDocProperties Type { get => Get<MsoDocProperties>("Type"); set => Set("Type", value); }
    }

    public partial class DocumentPropertiesClass : StandInObject, DocumentProperties
    {

    }

    public partial class PermissionClass : StandInObject, Permission
    {
        public string PolicyName { get => Get<string>("PolicyName"); }
    }

    public partial class LanguageSettingsClass : StandInObject, LanguageSettings
    {
        public object Application { get => Get<object>("Application"); }
        public int Creator { get => Get<int>("Creator"); }
    }

}

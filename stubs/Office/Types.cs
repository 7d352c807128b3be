// Stands in for the Office shared type library (assembly "office", namespace Microsoft.Office.Core): the ribbon,
// command bars, custom task panes, COM add-ins and the shared enums, as far as the add-ins use them.
using System;
using System.Collections;
using System.Runtime.InteropServices;

[assembly: Guid("2df8d04c-5bfa-101b-bde5-00aa0044de52")]
[assembly: ImportedFromTypeLib("Office")]

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0, msoCTrue = 1, msoTriStateToggle = -3, msoTriStateMixed = -2 }
    public enum MsoControlType { msoControlCustom = 0, msoControlButton = 1, msoControlEdit = 2, msoControlDropdown = 3, msoControlComboBox = 4, msoControlPopup = 10 }
    public enum MsoButtonStyle { msoButtonAutomatic = 0, msoButtonIcon = 1, msoButtonCaption = 2, msoButtonIconAndCaption = 3 }
    public enum MsoBarPosition { msoBarLeft = 0, msoBarTop = 1, msoBarRight = 2, msoBarBottom = 3, msoBarFloating = 4, msoBarPopup = 5 }
    public enum MsoBarProtection { msoBarNoProtection = 0, msoBarNoCustomize = 1, msoBarNoResize = 2, msoBarNoMove = 4, msoBarNoChangeVisible = 8, msoBarNoChangeDock = 16 }
    public enum MsoCTPDockPosition { msoCTPDockPositionLeft = 0, msoCTPDockPositionTop = 1, msoCTPDockPositionRight = 2, msoCTPDockPositionBottom = 3, msoCTPDockPositionFloating = 4 }
    public enum MsoCTPDockPositionRestrict { msoCTPDockPositionRestrictNone = 0, msoCTPDockPositionRestrictNoChange = 1, msoCTPDockPositionRestrictNoHorizontal = 2, msoCTPDockPositionRestrictNoVertical = 3 }
    public enum MsoDocProperties { msoPropertyTypeNumber = 1, msoPropertyTypeBoolean = 2, msoPropertyTypeDate = 3, msoPropertyTypeString = 4, msoPropertyTypeFloat = 5 }
    public enum MsoScaleFrom { msoScaleFromTopLeft = 0, msoScaleFromMiddle = 1, msoScaleFromBottomRight = 2 }
    public enum MsoShapeType { msoAutoShape = 1, msoEmbeddedOLEObject = 7, msoLinkedOLEObject = 10, msoLinkedPicture = 11, msoPicture = 13 }
    public enum MsoAppLanguageID { msoLanguageIDInstall = 1, msoLanguageIDUI = 2, msoLanguageIDHelp = 3, msoLanguageIDExeMode = 4, msoLanguageIDUIPrevious = 5 }
    public enum MsoSyncEventType { msoSyncEventDownloadInitiated = 0, msoSyncEventDownloadSucceeded = 1, msoSyncEventDownloadFailed = 2, msoSyncEventUploadInitiated = 3, msoSyncEventUploadSucceeded = 4, msoSyncEventUploadFailed = 5, msoSyncEventDownloadNoChange = 6, msoSyncEventOffline = 7 }
    public enum MsoFileDialogType { msoFileDialogOpen = 1, msoFileDialogSaveAs = 2, msoFileDialogFilePicker = 3, msoFileDialogFolderPicker = 4 }

    [ComImport, Guid("000C0300-0000-0000-C000-000000000046")]
    public interface _IMsoDispObj
    {
        object Application { get; }
        int Creator { get; }
    }

    [ComImport, Guid("000C0301-0000-0000-C000-000000000046")]
    public interface _IMsoOleAccDispObj : _IMsoDispObj { }

    // standin: RibbonControl
    [ComImport, Guid("000C0395-0000-0000-C000-000000000046")]
    public interface IRibbonControl
    {
        string Id { get; }
        object Context { get; }
        string Tag { get; }
    }

    // standin: RibbonUI
    [ComImport, Guid("000C03A7-0000-0000-C000-000000000046")]
    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
        void InvalidateControlMso(string ControlID);
        void ActivateTab(string ControlID);
    }

    [ComImport, Guid("000C0396-0000-0000-C000-000000000046")]
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    [ComImport, Guid("000C033D-0000-0000-C000-000000000046")]
    public interface ICustomTaskPaneConsumer
    {
        void CTPFactoryAvailable(ICTPFactory CTPFactoryInst);
    }

    // standin: CTPFactory
    [ComImport, Guid("000C033E-0000-0000-C000-000000000046")]
    public interface ICTPFactory
    {
        CustomTaskPane CreateCTP(string CTPAxID, string CTPTitle, object CTPParentWindow);
    }

    public delegate void _CustomTaskPaneEvents_VisibleStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);
    public delegate void _CustomTaskPaneEvents_DockPositionStateChangeEventHandler(CustomTaskPane CustomTaskPaneInst);

    // standin: CustomTaskPaneClass
    [ComImport, Guid("000C033B-0000-0000-C000-000000000046")]
    public interface CustomTaskPane
    {
        string Title { get; }
        object Application { get; }
        object Window { get; }
        bool Visible { get; set; }
        object ContentControl { get; }
        int Height { get; set; }
        int Width { get; set; }
        MsoCTPDockPosition DockPosition { get; set; }
        MsoCTPDockPositionRestrict DockPositionRestrict { get; set; }
        void Delete();
        event _CustomTaskPaneEvents_VisibleStateChangeEventHandler VisibleStateChange;
        event _CustomTaskPaneEvents_DockPositionStateChangeEventHandler DockPositionStateChange;
    }

    // standin: COMAddInClass
    [ComImport, Guid("000C033A-0000-0000-C000-000000000046")]
    public interface COMAddIn : _IMsoDispObj
    {
        string Description { get; set; }
        string ProgId { get; }
        string Guid { get; }
        bool Connect { get; set; }
        object Object { get; set; }
        object Parent { get; }
    }

    // standin: COMAddInsClass
    [ComImport, Guid("000C0339-0000-0000-C000-000000000046")]
    public interface COMAddIns : _IMsoDispObj, IEnumerable
    {
        int Count { get; }
        COMAddIn Item(ref object Index);
        void Update();
    }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);

    // standin: CommandBarsClass
    [ComImport, Guid("000C0302-0000-0000-C000-000000000046")]
    public interface CommandBars : _IMsoDispObj, IEnumerable
    {
        int Count { get; }
        CommandBar this[object Index] { get; }
        CommandBar Add(object Name, object Position, object MenuBar, object Temporary);
        CommandBarControl FindControl(object Type, object Id, object Tag, object Visible);
        // dynamic: callers assign the result to their own embedded copy of CommandBarControls (the stand-in's proxy casts by GUID).
        dynamic FindControls(object Type, object Id, object Tag, object Visible);
        void ExecuteMso(string idMso);
    }
}
namespace Microsoft.Office.Core
{
    // standin: CommandBarClass
    [ComImport, Guid("000C0304-0000-0000-C000-000000000046")]
    public interface CommandBar : _IMsoOleAccDispObj
    {
        string Name { get; set; }
        CommandBarControls Controls { get; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        MsoBarPosition Position { get; set; }
        MsoBarProtection Protection { get; set; }
        int RowIndex { get; set; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive);
        void Delete();
        int accChildCount { get; }
    }

    // standin: CommandBarControlsClass
    [ComImport, Guid("000C0306-0000-0000-C000-000000000046")]
    public interface CommandBarControls : _IMsoDispObj, IEnumerable
    {
        int Count { get; }
        CommandBarControl this[object Index] { get; }
        CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary);
        CommandBar Parent { get; }
    }

    // standin: CommandBarControlClass
    [ComImport, Guid("000C0308-0000-0000-C000-000000000046")]
    public interface CommandBarControl : _IMsoOleAccDispObj
    {
        string Caption { get; set; }
        bool BeginGroup { get; set; }
        bool Enabled { get; set; }
        bool Visible { get; set; }
        string Tag { get; set; }
        string TooltipText { get; set; }
        string OnAction { get; set; }
        string Parameter { get; set; }
        int Id { get; }
        int Index { get; }
        int Width { get; set; }
        MsoControlType Type { get; }
        CommandBar Parent { get; }
        void Delete(object Temporary);
        void Execute();
        CommandBarControl Move(object Bar, object Before);
        void Reset();
    }

    // standin: CommandBarButtonClass
    [ComImport, Guid("000C030E-0000-0000-C000-000000000046")]
    public interface CommandBarButton : CommandBarControl
    {
        MsoButtonStyle Style { get; set; }
        int FaceId { get; set; }
        bool BuiltInFace { get; set; }
        int State { get; set; }
        string ShortcutText { get; set; }
        stdole.IPictureDisp Picture { get; set; }
        stdole.IPictureDisp Mask { get; set; }
        event _CommandBarButtonEvents_ClickEventHandler Click;
    }

    // standin: CommandBarPopupClass
    [ComImport, Guid("000C030A-0000-0000-C000-000000000046")]
    public interface CommandBarPopup : CommandBarControl
    {
        CommandBar CommandBar { get; }
        CommandBarControls Controls { get; }
    }

    // standin: FileDialogSelectedItemsClass
    [ComImport, Guid("000C0363-0000-0000-C000-000000000046")]
    public interface FileDialogSelectedItems : IEnumerable
    {
        int Count { get; }
        string Item(int Index);
    }

    // standin: FileDialogClass
    [ComImport, Guid("000C0362-0000-0000-C000-000000000046")]
    public interface FileDialog : _IMsoDispObj
    {
        string Title { get; set; }
        string InitialFileName { get; set; }
        bool AllowMultiSelect { get; set; }
        FileDialogSelectedItems SelectedItems { get; }
        MsoFileDialogType DialogType { get; }
        FileDialogFilters Filters { get; }
        int FilterIndex { get; set; }
        int Show();
        void Execute();
    }

    // standin: FileDialogFiltersClass
    [ComImport, Guid("000C0365-0000-0000-C000-000000000046")]
    public interface FileDialogFilters : IEnumerable
    {
        int Count { get; }
        FileDialogFilter Item(int Index);
    }

    // standin: FileDialogFilterClass
    [ComImport, Guid("000C0364-0000-0000-C000-000000000046")]
    public interface FileDialogFilter
    {
        string Extensions { get; }
        string Description { get; }
    }

    // standin: DocumentPropertyClass
    [ComImport, Guid("2DF8D04E-5BFA-101B-BDE5-00AA0044DE52")]
    public interface DocumentProperty
    {
        string Name { get; set; }
        object Value { get; set; }
        MsoDocProperties Type { get; set; }
        void Delete();
    }

    // standin: DocumentPropertiesClass
    [ComImport, Guid("2DF8D04D-5BFA-101B-BDE5-00AA0044DE52")]
    public interface DocumentProperties : IEnumerable
    {
        int Count { get; }
        DocumentProperty this[object Index] { get; }
        DocumentProperty Add(string Name, bool LinkToContent, object Type, object Value, object LinkSource);
    }

    // standin: PermissionClass
    [ComImport, Guid("000C0376-0000-0000-C000-000000000046")]
    public interface Permission
    {
        string PolicyName { get; }
    }

    // standin: LanguageSettingsClass
    [ComImport, Guid("000C0353-0000-0000-C000-000000000046")]
    public interface LanguageSettings : _IMsoDispObj
    {
        int this[MsoAppLanguageID Id] { get; }
        int get_LanguageID(MsoAppLanguageID Id);
    }
}

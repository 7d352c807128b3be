// Stands in for further members of the PowerPoint interop library that the Office add-in (052, with 049's patchers)
// calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpWindowState { ppWindowNormal = 1 }

    public partial interface _Application
    {
        PpAlertLevel DisplayAlerts { get; set; }
        CommandBars CommandBars { get; }
    }

    public partial interface DocumentWindow
    {
        View View { get; }
        PpWindowState WindowState { get; set; }
    }

    public partial interface DocumentWindows
    {
        DocumentWindow this[int Index] { get; }
    }

    public partial interface _Presentation
    {
        object CustomDocumentProperties { get; }
        object BuiltInDocumentProperties { get; }
        PageSetup PageSetup { get; }
        bool Final { get; set; }
        DocumentWindows Windows { get; }
        void EndReview();
        void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed);
        void Merge(string Path);
        DocumentWindow NewWindow();
    }

    // standin: PageSetupClass
    public partial interface PageSetup
    {
        float SlideHeight { get; set; }
        float SlideWidth { get; set; }
    }

    public partial interface PrintOptions
    {
        MsoTriState PrintInBackground { get; set; }
    }

    public partial interface ProtectedViewWindow
    {
        Application Application { get; }
        MsoTriState Active { get; }
        int HWND { get; }
        Presentation Edit(string ModifyPassword = "");
        void Close();
    }

    public partial interface Selection
    {
        ShapeRange ShapeRange { get; }
        SlideRange SlideRange { get; }
    }

    // standin: ShapeRangeClass
    public partial interface ShapeRange
    {
        ActionSettings ActionSettings { get; }
    }

    public partial interface ActionSettings
    {
        ActionSetting this[PpMouseActivation Index] { get; }
    }

    public partial interface ActionSetting
    {
        PpActionType Action { get; set; }
        Hyperlink Hyperlink { get; }
    }

    // standin: HyperlinkClass
    public partial interface Hyperlink
    {
        string Address { get; set; }
        string SubAddress { get; set; }
        string ScreenTip { get; set; }
    }

    public partial interface Shape
    {
        float Left { get; set; }
        float Top { get; set; }
        float Width { get; set; }
        float Height { get; set; }
        MsoTriState LockAspectRatio { get; set; }
        void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft);
        void Select(MsoTriState Replace = MsoTriState.msoTrue);
    }

    public partial interface TextRange
    {
        ActionSettings ActionSettings { get; }
        TextRange InsertAfter(string NewText = "");
        void Select();
    }

    public partial interface View
    {
        object Slide { get; set; }
    }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial interface SlideRange
    {
        Shapes Shapes { get; }
    }

    public partial interface Shapes
    {
        Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1);
        Shape AddOLEObject(float Left = 0, float Top = 0, float Width = -1, float Height = -1, string ClassName = "", string FileName = "", MsoTriState DisplayAsIcon = MsoTriState.msoFalse, string IconFileName = "", int IconIndex = 0, string IconLabel = "", MsoTriState Link = MsoTriState.msoFalse);
    }
}

// Stands in for further members of the Excel interop library that the Office add-in (052, with 049's patchers and
// 051's WSCommandManager.13/.14) calls.
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Excel
{
    public partial interface AddIn
    {
        string Name { get; }
        string FullName { get; }
        bool Installed { get; set; }
    }

    public partial interface AddIns : IEnumerable
    {
        int Count { get; }
        AddIn Add(string Filename, object CopyFile = null);
    }

    public partial interface _Application
    {
        AddIns AddIns { get; }
        CommandBars CommandBars { get; }
        string DefaultFilePath { get; set; }
        LanguageSettings LanguageSettings { get; }
        string StartupPath { get; }
        Chart ActiveChart { get; }
        object ActiveSheet { get; }
        XlFileFormat DefaultSaveFormat { get; set; }
        WorksheetFunction WorksheetFunction { get; }
        object ExecuteExcel4Macro(string String);
    }

    // standin: WorksheetFunctionClass
    public partial interface WorksheetFunction
    {
        double CountA(object Arg1);
    }

    public partial interface Chart
    {
        string Name { get; set; }
    }

    public partial interface Window
    {
        bool Visible { get; set; }
        Sheets SelectedSheets { get; }
    }

    public partial interface Sheets : IEnumerable
    {
        int Count { get; }
        void PrintPreview(object EnableChanges = null);
    }

    public partial interface _Workbook
    {
        XlFileFormat FileFormat { get; }
        bool Final { get; set; }
        bool ReadOnlyRecommended { get; set; }
        object Container { get; }
        bool EnableAutoRecover { get; set; }
        bool Excel8CompatibilityMode { get; }
        Sheets Sheets { get; }
        void SaveCopyAs(object Filename = null);
        void UpdateLink(object Name = null, object Type = null);
    }

    public partial interface Workbooks
    {
        Workbook get__Default(object Index);
    }

    public partial interface Worksheet
    {
        Hyperlinks Hyperlinks { get; }
        object Parent { get; }
        Shapes Shapes { get; }
        Range UsedRange { get; }
        void Paste(object Destination = null, object Link = null);
        void Select(object Replace = null);
    }

    public partial interface Hyperlinks : IEnumerable
    {
        int Count { get; }
        object Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null);
    }

    public partial interface Shapes : IEnumerable
    {
        int Count { get; }
    }

    public partial interface ProtectedViewWindow
    {
        bool Visible { get; set; }
        Workbook Edit(object WriteResPassword = null, object UpdateLinks = null);
        bool Close();
    }
}

namespace Microsoft.Office.Interop.Excel
{
    public partial interface Shapes
    {
        Shape Item(object Index);
        Shape AddOLEObject(object ClassType = null, object Filename = null, object Link = null, object DisplayAsIcon = null, object IconFileName = null, object IconIndex = null, object IconLabel = null, object Left = null, object Top = null, object Width = null, object Height = null);
    }
}

// Stand-in for Microsoft Excel as host program (continued): the parts of the application and its workbooks that the Office
// add-in reads. The stand-in keeps a workbook as its bytes and does not read its cells: a workbook has one empty
// worksheet ("Sheet1") with no hyperlinks or shapes until the add-in adds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.Excel
{
    public partial class ApplicationClass
    {
        /// <summary>The parts of the application that exist from its start (called from the constructor).</summary>
        void InitParts()
        {
            Set("AddIns", new AddInsClass());
            Set("CommandBars", new CommandBarsClass(this));
            Set("LanguageSettings", new LanguageSettingsClass());
            Set("WorksheetFunction", new WorksheetFunctionClass());
            Set("DefaultFilePath", Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments));
            Set("StartupPath", System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Microsoft", "Excel", "XLSTART"));
            Set("DefaultSaveFormat", XlFileFormat.xlOpenXMLWorkbook);
            Set("DisplayAlerts", true);
        }

        /// <summary>The active workbook's active sheet.</summary>
        public object ActiveSheet => (ActiveWorkbook as WorkbookClass)?.ActiveSheet;
    }

    public partial class AddInsClass
    {
        readonly List<AddIn> items = new List<AddIn>();
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        /// <summary>Adds the add-in file to the list (not installed until Installed is set).</summary>
        public AddIn Add(string Filename, object CopyFile = null)
        {
            if (!System.IO.File.Exists(StandInFile.ToLocal(Filename))) throw new COMException("Add method of AddIns class failed: " + Filename, unchecked((int)0x800A03EC));
            var addIn = new AddInClass();
            addIn.Set("FullName", StandInFile.FullHostName(Filename));
            addIn.Set("Name", StandInFile.NameOf(addIn.FullName));
            items.Add(addIn);
            return addIn;
        }
    }

    public partial class WorksheetClass
    {
        /// <summary>Exports the sheet as its workbook does: the stand-in keeps the workbook's text, not a sheet's.</summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename = null, object Quality = null, object IncludeDocProperties = null, object IgnorePrintAreas = null, object From = null, object To = null, object OpenAfterPublish = null, object FixedFormatExtClassPtr = null)
        {
            ((WorkbookClass)Parent).ExportAsFixedFormat(Type, Filename);
        }
    }

    public partial class WorkbookClass
    {
        /// <summary>The parts of a workbook the stand-in models (called from the constructor).</summary>
        void InitParts()
        {
            var sheet = new WorksheetClass();
            sheet.Set("Name", "Sheet1");
            sheet.Set("Parent", this);
            sheet.Set("Hyperlinks", new HyperlinksClass());
            sheet.Set("Shapes", new ShapesClass());
            sheet.Set("UsedRange", new RangeClass());
            Set("Sheets", new SheetsClass(sheet));
            Set("ActiveSheet", sheet);
            Set("EnableAutoRecover", true);
        }

        /// <summary>The file format the workbook's file name says.</summary>
        public XlFileFormat FileFormat
        {
            get
            {
                switch (System.IO.Path.GetExtension(FullName).ToLowerInvariant())
                {
                    case ".xlsm": return XlFileFormat.xlOpenXMLWorkbookMacroEnabled;
                    case ".xls": return XlFileFormat.xlExcel8;
                    case ".xlsb": return XlFileFormat.xlExcel12;
                    case ".csv": return XlFileFormat.xlCSV;
                    case ".xltx": return XlFileFormat.xlOpenXMLTemplate;
                    case ".xltm": return XlFileFormat.xlOpenXMLTemplateMacroEnabled;
                    case ".xlam": return XlFileFormat.xlOpenXMLAddIn;
                    default: return XlFileFormat.xlOpenXMLWorkbook;
                }
            }
        }

        /// <summary>Writes a copy of the workbook to the file; the workbook keeps its own name and state.</summary>
        public void SaveCopyAs(object Filename = null)
        {
            string path = Filename as string;
            if (string.IsNullOrEmpty(path)) throw new COMException("SaveCopyAs needs a file name.", unchecked((int)0x800A03EC));
            System.IO.File.WriteAllBytes(System.IO.Path.GetFullPath(StandInFile.ToLocal(path)), Content_Bytes ?? new byte[0]);
        }
    }

    public partial class SheetsClass
    {
        readonly List<object> items = new List<object>();
        public SheetsClass() { }
        internal SheetsClass(params object[] sheets) { items.AddRange(sheets); }
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();
    }

    public partial class HyperlinksClass
    {
        readonly List<object> items = new List<object>();
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        /// <summary>Adds a hyperlink on the anchor (kept as given: address, sub-address, tip and text).</summary>
        public object Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            var link = new HyperlinkClass();
            link.Set("Anchor", Anchor);
            link.Set("Address", Address);
            link.Set("SubAddress", SubAddress as string ?? "");
            link.Set("ScreenTip", ScreenTip as string ?? "");
            link.Set("TextToDisplay", TextToDisplay as string ?? Address);
            items.Add(link);
            return link;
        }
    }

    public partial class ShapesClass
    {
        readonly List<Shape> items = new List<Shape>();
        public int Count => items.Count;
        public IEnumerator GetEnumerator() => items.ToList().GetEnumerator();

        /// <summary>By 1-based number or by name.</summary>
        public Shape Item(object Index)
        {
            Shape found = Index is string name ? items.FirstOrDefault(s => ((ShapeClass)s).Get<string>("Name") == name)
                : Convert.ToInt32(Index) >= 1 && Convert.ToInt32(Index) <= items.Count ? items[Convert.ToInt32(Index) - 1] : null;
            if (found == null) throw new COMException("The item with the specified name wasn't found.", unchecked((int)0x80070057));
            return found;
        }

        /// <summary>Places an OLE object for the file (linked or embedded, as an icon or not) on the sheet.</summary>
        public Shape AddOLEObject(object ClassType = null, object Filename = null, object Link = null, object DisplayAsIcon = null, object IconFileName = null, object IconIndex = null, object IconLabel = null, object Left = null, object Top = null, object Width = null, object Height = null)
        {
            string file = Filename as string;
            if (file != null && !System.IO.File.Exists(StandInFile.ToLocal(file))) throw new COMException("Cannot insert object: " + file, unchecked((int)0x800A03EC));
            var shape = new ShapeClass();
            shape.Set("Name", "Object " + (items.Count + 1));
            shape.Set("FileName", file);
            shape.Set("Link", Link is bool l && l);
            shape.Set("DisplayAsIcon", DisplayAsIcon is bool i && i);
            shape.Set("IconLabel", IconLabel as string);
            items.Add(shape);
            return shape;
        }
    }

    /// <summary>The stand-in reads no cells: every range is empty.</summary>
    public partial class WorksheetFunctionClass
    {
        public double CountA(object Arg1) => 0;
    }
}

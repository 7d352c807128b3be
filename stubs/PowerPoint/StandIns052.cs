// Stand-in for Microsoft PowerPoint as host program (continued): the parts of the application, its presentations and
// windows that the Office add-in reads. The stand-in keeps a presentation as its bytes and does not read its slides: a
// window shows no slide and has nothing selected; a slide is 720 x 540 points.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using OfficeStandIn;

namespace Microsoft.Office.Interop.PowerPoint
{
    public partial class ApplicationClass
    {
        /// <summary>The parts of the application that exist from its start (called from the constructor).</summary>
        void InitParts()
        {
            Set("CommandBars", new CommandBarsClass(this));
            Set("DisplayAlerts", PpAlertLevel.ppAlertsAll);
        }
    }

    public partial class PresentationClass
    {
        /// <summary>The parts of a presentation the stand-in models (called from the constructor).</summary>
        void InitParts()
        {
            var setup = new PageSetupClass();
            setup.Set("SlideWidth", 720f);
            setup.Set("SlideHeight", 540f);
            Set("PageSetup", setup);
            var print = new PrintOptionsClass();
            print.Set("PrintInBackground", MsoTriState.msoTrue);
            Set("PrintOptions", print);
            Set("BuiltInDocumentProperties", new DocumentPropertiesClass());
            Set("CustomDocumentProperties", new DocumentPropertiesClass());
            InitWindow(Window);
        }

        internal void InitWindow(DocumentWindowClass window)
        {
            window.Set("Caption", Name);
            window.Set("WindowState", PpWindowState.ppWindowNormal);
            window.Set("View", new ViewClass());
            var selection = new SelectionClass();
            selection.Set("Type", PpSelectionType.ppSelectionNone);
            window.Set("Selection", selection);
            window.Set("Presentation", this);
        }

        readonly List<DocumentWindow> extraWindows = new List<DocumentWindow>();

        /// <summary>The presentation's windows: its own and those NewWindow opened.</summary>
        public DocumentWindows Windows => new DocumentWindowsClass(new[] { (DocumentWindow)Window }.Concat(extraWindows).ToList());

        /// <summary>Opens another window on the presentation.</summary>
        public DocumentWindow NewWindow()
        {
            var window = new DocumentWindowClass();
            InitWindow(window);
            extraWindows.Add(window);
            return window;
        }

        /// <summary>Writes a copy of the presentation to the file; the presentation keeps its own name and state.</summary>
        public void SaveCopyAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            if (string.IsNullOrEmpty(FileName)) throw new COMException("SaveCopyAs needs a file name.", unchecked((int)0x80048240));
            System.IO.File.WriteAllBytes(System.IO.Path.GetFullPath(StandInFile.ToLocal(FileName)), Content_Bytes ?? new byte[0]);
        }
    }
}

/*
 * Hosts an ActiveX document previewer, created in Load, that shows the file named by FilePath with
 * the search terms highlighted. Setting FilePath to a new path, compared without regard to case,
 * redisplays at once. Setting SearchTerms only marks the highlight XML for rebuilding at the next
 * display. Each display of a non-empty path with a document set adds a viewed event to that
 * document's history. F3 and F4 step to the next highlight, arrow keys go to the previewer, and
 * Ctrl+Alt+W raises QueryBuilderExpandingEvent.
 */
using AxCom.Jaldenex.Worksite.Controls;
using Com.Jaldenex.WorkSite.weldaVo;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Windows {
    public class WSReadingPaneControl: UserControl {
        /// <summary>
        /// Holds the highlight list last built from m_searchTerms; later displays reuse it until
        /// SearchTerms is set again.
        /// </summary>
        private string strXmlWordsOrPhrases= string.Empty;

        private bool m_bDelFileOnClose;
        /// <summary>
        /// Starts true so that the first display with terms builds the XML.
        /// </summary>
        private bool _bRefreshRequired = true;
        private string m_strFilePath;
        private IManDocument m_IManDoc= null;
        private ManStrings m_searchTerms= null;

        private AxAutoDocPreview m_axDocViewer;
        private System.ComponentModel.IContainer components;

        //==Viewer COM control:==
        [DllImport( "kernel32.dll", EntryPoint= "LoadLibrary" )]
        private static extern IntPtr LoadLibrary( string lpFileName );

        [DllImport( "kernel32.dll", EntryPoint= "FreeLibrary", SetLastError= true )]
        //==viewer COM control end==	

        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Win32 window style bits. WS_MINIMIZEBOX and WS_MAXIMIZEBOX share their values with
        /// WS_GROUP and WS_TABSTOP, so HasFlag and formatting cannot tell them apart.
        /// </summary>
        [Flags]
        public enum WindowStyles: uint {
            WS_OVERLAPPED= 0x00000000,
            WS_POPUP= 0x80000000,
            WS_CHILD= 0x40000000,
            WS_MINIMIZE= 0x20000000,
            WS_VISIBLE= 0x10000000,
            WS_DISABLED= 0x08000000,
            WS_CLIPSIBLINGS= 0x04000000,
            WS_CLIPCHILDREN= 0x02000000,
            WS_MAXIMIZE= 0x01000000,
            WS_BORDER= 0x00800000,
            WS_DLGFRAME= 0x00400000,
            WS_VSCROLL= 0x00200000,
            WS_HSCROLL= 0x00100000,
            WS_SYSMENU= 0x00080000,
            WS_THICKFRAME= 0x00040000,
            WS_GROUP= 0x00020000,
            WS_TABSTOP= 0x00010000,

            WS_MINIMIZEBOX= 0x00020000,
            WS_MAXIMIZEBOX= 0x00010000,

            WS_CAPTION= WS_BORDER | WS_DLGFRAME,
            WS_TILED= WS_OVERLAPPED,
            WS_ICONIC= WS_MINIMIZE,
            WS_SIZEBOX= WS_THICKFRAME,
            /// <summary>
            /// WS_OVERLAPPEDWINDOW is used here before it is declared, which enums allow. It works
            /// out to 0x00C00000 | 0x00080000 | 0x00040000 | 0x00020000 | 0x00010000 = 0x00CF0000.
            /// </summary>
            WS_TILEDWINDOW= WS_OVERLAPPEDWINDOW,

            // Common window styles
            WS_OVERLAPPEDWINDOW= WS_OVERLAPPED |
                      WS_CAPTION |
                      WS_SYSMENU |
                      WS_THICKFRAME |
                      WS_MINIMIZEBOX |
                      WS_MAXIMIZEBOX,
            /// <summary>
            /// Works out to 0x80000000 | 0x00800000 | 0x00080000 = 0x80880000.
            /// </summary>
            WS_POPUPWINDOW= WS_POPUP |
                      WS_BORDER |
                      WS_SYSMENU,
            WS_CHILDWINDOW= WS_CHILD,

        }
        /// <summary>
        /// SetWindowPos flags. SWP_DRAWFRAME equals SWP_FRAMECHANGED, and SWP_NOOWNERZORDER equals
        /// SWP_NOREPOSITION.
        /// </summary>
        [Flags]
        public enum WindowPositions: uint {
            SWP_ASYNCWINDOWPOS= 0x4000,
            SWP_DEFERERASE= 0x2000,
            SWP_DRAWFRAME= 0x0020,
            SWP_FRAMECHANGED= 0x0020,
            SWP_HIDEWINDOW= 0x0080,
            SWP_NOACTIVATE= 0x0010,
            SWP_NOCOPYBITS= 0x0100,
            SWP_NOMOVE= 0x0002,
            SWP_NOOWNERZORDER= 0x0200,
            SWP_NOREDRAW= 0x0008,
            SWP_NOREPOSITION= 0x0200,
            SWP_NOSENDCHANGING= 0x0400,
            SWP_NOSIZE= 0x0001,
            SWP_NOZORDER= 0x0004,
            SWP_SHOWWINDOW= 0x0040,
        }
        [DllImport( "user32.dll", EntryPoint= "CreateWindowEx" )]
        private static extern IntPtr CreateWindowEx(
           uint dwExStyle,
           string lpClassName,
           string lpWindowName,
           uint dwStyle,
           int x,
           int y,
           int nWidth,
           int nHeight,
           IntPtr hWndParent,
           IntPtr hMenu,
           IntPtr hInstance,
           IntPtr lpParam
           );

        [DllImport( "user32.dll", EntryPoint= "SendMessage" )]
        public static extern IntPtr SendMessage( IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam );

        [DllImport( "user32.dll", EntryPoint= "SetWindowPos", SetLastError= true )]
        public static extern bool SetWindowPos( IntPtr hwnd, int hwnd2, int x, int y, int cx, int cy, uint uFlags );

        public WSReadingPaneControl() {
            InitializeComponent();
        }

        /// <summary>
        /// The setter ignores case, so changing C:\Doc.pdf to c:\doc.pdf does nothing. Before Load
        /// the viewer is null, so DisplayFile returns early and Load shows the path later.
        /// </summary>
        public string FilePath {
            get {
                return m_strFilePath;
            }
            set {
                if (String.Compare( m_strFilePath, value, true ) != 0) {
                    ResetView();
                    m_strFilePath= value;
                    DisplayFile();
                }
            }
        }

        public IManDocument IManDoc {
            set {
                m_IManDoc= value;
            }
        }

        /// <summary>
        /// Only flags the highlight XML for rebuilding; the viewer is not refreshed until the path
        /// changes or Load runs.
        /// </summary>
        public ManStrings SearchTerms {
            set {
                m_searchTerms= value;

                _bRefreshRequired= true;
            }
        }

        public bool DeleteFileOnClose {
            get {
                return m_bDelFileOnClose;
            }
            set {
                m_bDelFileOnClose= value;
            }
        }

        /// <summary>
        /// Returns without action when the viewer has not been created yet, and a null or empty
        /// path clears the viewer. With no terms the file is shown without highlights and the
        /// cached XML is left as it is. With terms, the XML is rebuilt only when flagged, and an
        /// empty term list sends an empty string.
        /// </summary>
        private void DisplayFile() {
            if (this.m_axDocViewer==null) {
                return;
            }
            if (this.Handle==IntPtr.Zero || m_strFilePath==null || m_strFilePath.Length==0) {
                this.m_axDocViewer.ViewDocument(string.Empty,string.Empty,false);
                return;
            }
            if (this.m_searchTerms==null) {
                this.m_axDocViewer.ViewDocument(m_strFilePath, string.Empty, true);
            }
            else
            {
                if (_bRefreshRequired)
                {
                    if (this.m_searchTerms.Count > 0)
                    {
                        this.strXmlWordsOrPhrases= "<?xml version=\"1.0\" encoding=\"UTF-8\"?><HiliteItems>";
                        // ManStrings indices run from 1 to Count. Each term is XML-escaped, so
                        // "tax" and "A&B" give
                        // <HiliteItems><Item>tax</Item><Item>A&amp;B</Item></HiliteItems> after
                        // the declaration.
                        for (int i= 1; i <= this.m_searchTerms.Count; i++)
                        {
                            this.strXmlWordsOrPhrases+= "<Item>";
                            this.strXmlWordsOrPhrases+= System.Security.SecurityElement.Escape(this.m_searchTerms.ItemByIndex(i));
                            this.strXmlWordsOrPhrases+= "</Item>";
                        }
                        this.strXmlWordsOrPhrases+= "</HiliteItems>";
                    }
                    else
                    {
                        this.strXmlWordsOrPhrases= "";
                    }

                    _bRefreshRequired= false;

                }

                m_axDocViewer.ViewDocument(m_strFilePath, strXmlWordsOrPhrases, true);
            }

            // Reached on every display of a non-empty path, so each display adds a viewed entry
            // tagged with this process's name.
            if (m_IManDoc != null) {
                IManHistoryList HisList = m_IManDoc.HistoryList;
                if (HisList != null) {
                    Process proc = Process.GetCurrentProcess();
                    HisList.Add(imHistEvent.imHistViewed, 0, 0, proc.ProcessName, "", "", "", "", null, null, null);
                }
            }
        }

        private void ResetView() {
        }

        /// <summary>
        /// Creates the viewer first, then shows any path that was set before the control loaded.
        /// </summary>
        private void WSReadingPaneControl_Load(object sender, EventArgs e) {
            InitSccviewer();

            if (m_strFilePath != null && m_strFilePath.Length > 0) {
                DisplayFile();
            }

        }
   
        public event EventHandler QueryBuilderExpandingEvent;
        /// <summary>
        /// KeyData must equal Ctrl+Alt+W exactly, so adding Shift does not match.
        /// </summary>
        private void WSReadingPaneControl_KeyDown( object sender, KeyEventArgs e ) {
            if (e.KeyData==( Keys.Control | Keys.Alt | Keys.W ) && QueryBuilderExpandingEvent!=null) {
                QueryBuilderExpandingEvent(this, e);
            }
        }

        /// <summary>
        /// The properties are set between BeginInit and EndInit, and the viewer is added to
        /// Controls last, where it fills the control. DisplayFile, SetFocus and FindText rely on
        /// m_axDocViewer, which exists only after this runs.
        /// </summary>
        private void InitSccviewer()        {
            this.SuspendLayout();

             this.m_axDocViewer= new AxCom.Jaldenex.Worksite.Controls.AxAutoDocPreview();
            ((System.ComponentModel.ISupportInitialize)(this.m_axDocViewer)).BeginInit();

            this.m_axDocViewer.Name= "Quick View";
            this.m_axDocViewer.Dock= System.Windows.Forms.DockStyle.Fill;
			// Help the user find text with F3/F4
			this.m_axDocViewer.PreviewKeyDown+= new System.Windows.Forms.PreviewKeyDownEventHandler(this.QuickViewFindHiliteNext);

            ((System.ComponentModel.ISupportInitialize)(this.m_axDocViewer)).EndInit();

            this.Controls.Add(this.m_axDocViewer);

            this.ResumeLayout();
        }
		// This methods adds the ability for a quick view to find next
		// HiLite term. The "find hilight next" is key mapped to the F3 and F4 keys.
		private void QuickViewFindHiliteNext(System.Object sender, System.Windows.Forms.PreviewKeyDownEventArgs e) {
			// KeyData includes modifiers, so Shift+F3 or Ctrl+F4 do not match. Nothing happens
			// when no search terms were set.
			if( e.KeyData== System.Windows.Forms.Keys.F3 || e.KeyData== System.Windows.Forms.Keys.F4) {
				if (this.m_searchTerms!=null) {
					this.m_axDocViewer.FindHiliteNext();
				}
			}
			// KeyCode ignores modifiers, so arrows held with Shift also count. Marking them as
			// input keys passes them to the previewer instead of letting the form use them to move
			// focus.
			switch(e.KeyCode) {
		    case Keys.Left:
			case Keys.Right:
			case Keys.Down:
			case Keys.Up:	
				e.IsInputKey= true;
					break;
			}

		}
		/// <summary>
		/// m_axDocViewer is null before Load, so this method and FindText throw if called earlier.
		/// </summary>
		public void SetFocus() {
			this.m_axDocViewer.Focus();
		}
		private void WSReadingPaneControl_Resize( object sender, EventArgs e ) {}

		public void FindText(string strText, bool bEntireScope, bool bMatchCase, bool bFindbackward) {
			m_axDocViewer.SearchText(strText,bEntireScope,bMatchCase,bFindbackward);
		}

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Only applies resources and wires Load and KeyDown; InitSccviewer adds the viewer later.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources= new System.ComponentModel.ComponentResourceManager(typeof(WSReadingPaneControl));
            this.SuspendLayout();
            // 
            // WSReadingPaneControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode= System.Windows.Forms.AutoScaleMode.Font;
            this.DoubleBuffered= true;
            this.Name= "WSReadingPaneControl";
            this.Load+= new System.EventHandler(this.WSReadingPaneControl_Load);
            this.KeyDown+= new System.Windows.Forms.KeyEventHandler(this.WSReadingPaneControl_KeyDown);
            this.ResumeLayout(false);
        }

    }
}

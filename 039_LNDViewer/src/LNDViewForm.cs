/*
 * Shows a DXL file as a web page in an embedded browser, optionally opening the print dialog once
 * the page loads. On load it copies the file into a temp folder without its DOCTYPE line, checks
 * that the copy's document element uses the DXL namespace, and renders the copy to an HTML file
 * beside it through the parser's Dxl class. If the check fails, a small error page is written
 * instead. Closing the window deletes the temp copy and the files derived from it, then tells the
 * parent form that one viewer has gone.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using System.Web;
using LNDParser;

namespace LNDViewer
{
    public partial class LNDViewForm : Form
    {
        //--Members
        private LNDViewerFormMain _parent = null;
        /// <summary>
        /// Starts as the path given by the caller; once the form loads, it holds the temp copy's
        /// path, which the HTML file and cleanup are then derived from.
        /// </summary>
        private string _dxlFileName = string.Empty;
        /// <summary>
        /// Stays true unless loading finds the file invalid; it decides whether the print dialog
        /// appears.
        /// </summary>
        private bool _bValidDxl = true;
        private Dxl _dxlFile = new Dxl();

        /**
         * Constructor
         * */
        public LNDViewForm(LNDViewerFormMain parent, string dxlFileName, bool printDoc)
        {
            // Resource lookups follow the UI culture, so copying the regional culture makes the
            // resource strings match the user's locale.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            InitializeComponent();
            if (printDoc)
            {
                // In print mode, printing waits for this event because the browser loads the page
                // asynchronously after Navigate.
                viewBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(DocumentLoadCompleted);
            }

            _parent = parent;
            _dxlFileName = dxlFileName;
            Icon = new System.Drawing.Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("LNDViewer.Icons.notes85.ico"));
            Text = LNDParserResources.IDS_APP_NAME;
        }//--LNDViewForm

        private void DocumentLoadCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (_bValidDxl)
            {
                viewBrowser.ShowPrintDialog();
            }
        }

        private bool IsValidDxl(String dxlPath, ref string tempDxlPath)
        {
            bool ret = false;
            string ns = string.Empty;

            if (File.Exists(dxlPath))
            {
                string sTmpDir = System.IO.Path.Combine(Path.GetTempPath(), "imanem");
                tempDxlPath = System.IO.Path.Combine(sTmpDir, Path.GetFileName(dxlPath));
                // A copy left over from an earlier run is removed so the new copy starts empty.
                if (File.Exists(tempDxlPath))
                    File.Delete(tempDxlPath);

                //----- Delete first two lines and copy to a temp. file
                DeleteDtdInfo(dxlPath, ref tempDxlPath);

                // sample DXL file with the view format
                // <document xmlns='http://www.lotus.com/dxl' xmlns:xsd='http://www.w3.org/2001/XMLSchema' xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' version='8.0' replicaid='852569040084FE85' xsi:schemaLocation='http://www.lotus.com/dxl dxl.xsd' >
                //    <noteinfo noteid='414' unid='0E71EBE39F5741F38525694100063E74' sequence='1'>
                //        <created><datetime>20080918T141815,05-06</datetime></created>
                //        <modified><datetime>20080918T141815,22-06</datetime></modified>
                //        <revised><datetime>20080918T141815,22-06</datetime></revised>
                //        <lastaccessed><datetime>20080918T141815,05-06</datetime></lastaccessed>
                //        <addedtofile><datetime>20080918T141815,05-06</datetime></addedtofile>
                //    </noteinfo>
                //    <viewformat xmlns="http://www.lotus.com/dxl" replicaid="852569040084FE85">
                //    ....
                if (tempDxlPath.Length > 0)
                {
                    //--------- Validate XML directly from modified XML file just created
                    XmlDocument document = new XmlDocument();
                    // With no resolver, loading does not fetch external entities or DTDs.
                    document.XmlResolver = null;
                    document.Load(tempDxlPath);
                    XmlNodeList docList = document.GetElementsByTagName("document");
                    if (docList.Count > 0)
                    {
                        XmlNode docNode = docList[0];
                        if (null != docNode && null != docNode.Attributes["xmlns"])
                        {
                            ns = docNode.Attributes["xmlns"].Value;
                        }
                    }
                    if (0 == String.Compare(ns, @"http://www.lotus.com/dxl", true))
                    {
                        ret = true;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Deletes the first to lines of DXL file, which is everything between the beginning '<!' and first '>'
        /// and copies to a temp. file for further validation via XML interfaces
        /// </summary>
        /// <param name="dxlFileName">Original DXL file name</param>
        private void DeleteDtdInfo(String dxlFileName, ref string dxlTrgtPath)
        {
            if (File.Exists(dxlFileName))
            {
                try
                {
                    string ATT_NAME_VIEWMAP = "<!DOCTYPE";
                    //------------------ Copy to trg file
                    FileStream fsSrc = File.Open(dxlFileName, FileMode.Open, FileAccess.Read);

                    string sTmpDir = Path.GetDirectoryName(dxlTrgtPath);
                    // The imanem temp folder is created on first use.
                    if (!Directory.Exists(sTmpDir))
                    {
                        Directory.CreateDirectory(sTmpDir);
                    }
                    FileStream fsTrgt = File.Open(dxlTrgtPath, FileMode.Create, FileAccess.Write);

                    //---- On first pass, create a trg file with removing the first two lines
                    int Cnt = 1000;
                    byte[] buff = new byte[Cnt];
                    int bytes = fsSrc.Read(buff, 0, Cnt);
                    string sbuff = System.Text.UTF8Encoding.UTF8.GetString(buff, 0, bytes);
                    // Only the first 1000 bytes are searched for the DOCTYPE start, because it
                    // sits near the top of the file.
                    int index = sbuff.IndexOf(ATT_NAME_VIEWMAP);

                    if (index < 0)
                    {  // Couldn't find <!DOCTYPE>
                        fsTrgt.Write(buff, 0, bytes);
                    }
                    else
                    {
                        // The DOCTYPE is taken to end at the first "dtd'>" after it.
                        int indGt = sbuff.IndexOf("dtd'>", index); // this is always the end of the line
                        if (indGt >= 0)
                        {
                            string foo = sbuff.Substring(0, index - 1) + sbuff.Substring(indGt + "dtd'>".Length);
                            buff = System.Text.UTF8Encoding.UTF8.GetBytes(foo);

                            fsTrgt.Write(buff, 0, buff.Length);
                        }
                    }
                    //----
                    buff = new byte[Cnt];
                    // The rest of the file is copied in 1000-byte chunks; a chunk is written only
                    // if its text has no "<!DOCTYPE".
                    while (bytes > 0)
                    {
                        bytes = fsSrc.Read(buff, 0, Cnt);
                        sbuff = System.Text.UTF8Encoding.UTF8.GetString(buff);
                        if (bytes > 0)
                        {
                            index = sbuff.IndexOf(ATT_NAME_VIEWMAP);
                        }
                        if (index < 0 && bytes > 0)
                        {  // Couldn't find <!DOCTYPE>
                            fsTrgt.Write(buff, 0, bytes);
                        }
                    }

                    //----- Close files
                    fsSrc.Close();
                    fsTrgt.Close();
                }
                catch
                {
                    dxlTrgtPath = "";
                }
            }
        }

        /// <summary>
        /// Passing _dxlFileName by ref makes the field point at the temp copy, so the HTML output
        /// and later cleanup use the temp folder, not the user's file.
        /// </summary>
        private void LNDViewForm_Load(object sender, EventArgs e)
        {
            String sFileName = string.Empty;

            if (File.Exists(_dxlFileName))
            {
                if (IsValidDxl(_dxlFileName, ref _dxlFileName))
                {
                    // A return value of 0 counts as a successful open; only then is HTML written
                    // and the subject appended to the title.
                    if (0 == _dxlFile.Open(_dxlFileName, false))        // open purely for view
                    {
                        sFileName = Path.ChangeExtension(_dxlFileName, "html");
                        _dxlFile.OutputToFile(sFileName);
                        Text = Text + String.Format(" ({0})", _dxlFile.Subject);
                    }
                    // Set even when Open fails, so the parser's own validity flag controls
                    // printing.
                    _bValidDxl = _dxlFile.IsValid;
                    _dxlFile.Close();
                }
                else
                {
                    _bValidDxl = false;
                    // The error page takes the HTML file's place, so the browser always has
                    // something to show for an invalid file.
                    sFileName = Path.ChangeExtension(_dxlFileName, "html");
                    CreateErrorInfoFile(sFileName);
                }
            }
            // If the given file did not exist, sFileName is still empty here.
            viewBrowser.Navigate(sFileName);
        }

        private void CreateErrorInfoFile(String sHtmlFileName)
        {
            String sCantRender = LNDParserResources.IDS_ERR_CANNOT_RENDER;
            String sError = LNDParserResources.IDS_ERROR;
            // The resource texts are inserted as they are, and the whole string is HTML-decoded
            // before it is written.
            String sHtm = "<HTML><HEAD><H1><font color='#ff0000'>" + sError + "</font><font color='#000000'>" + sCantRender + "</font></H1></HEAD></HTML>";
            if (File.Exists(sHtmlFileName))
            {
                File.Delete(sHtmlFileName);
            }
            // Append mode adds nothing to old content, because any old file was deleted just
            // before.
            StreamWriter sw = new StreamWriter(sHtmlFileName, true);
            sw.WriteLine(HttpUtility.HtmlDecode(sHtm));
            sw.Flush();
            sw.Close();
        }
        /// <summary>
        /// Cleanup runs before the count drops, because the parent may close itself when its count
        /// reaches zero.
        /// </summary>
        private void LNDViewForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DeleteTempFiles();
            _parent.ReduceRefCount();
        }
        private void DeleteTempFiles()
        {
            // The .xml file next to the temp copy lists the image files made for the page.
            String sFileName = Path.ChangeExtension(_dxlFileName, "xml");
            //---- Only delete image file paths
            try
            {
                //-------- Delete image files
                if (File.Exists(sFileName))
                {
                    XmlDocument xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    xDoc.Load(sFileName);
                    // Images are deleted before the xml file, because the xml holds their paths.
                    foreach (XmlNode node in xDoc.SelectNodes(@"//LNDView/ImgPath"))
                    {
                        // Drops the "file:\\\" prefix (8 characters), so "file:\\\C:\t\a.png"
                        // becomes "C:\t\a.png".
                        string sImgFileName = node.InnerText.Substring("file:\\\\\\".Length);
                        if (File.Exists(sImgFileName))
                        {
                            File.Delete(sImgFileName);
                        }
                    }
                }
                //-------- Delete xml
                if (File.Exists(sFileName))
                {
                    File.Delete(sFileName);
                }
                //-------- Delete html
                sFileName = Path.ChangeExtension(_dxlFileName, "html");
                if (File.Exists(sFileName))
                {
                    File.Delete(sFileName);
                }
                //------  In case a temp. dxl hasn't been deleted
                if (File.Exists(_dxlFileName))
                {
                    // This is the temp copy made on load, not the file the user opened.
                    File.Delete(_dxlFileName);
                }
            }
            catch { }
        }
    }
}

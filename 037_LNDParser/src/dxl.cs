/*
 * Loads a mail document exported as DXL XML, exposes its header fields, body and attachments, and
 * renders them as a standalone HTML page. Open strips the DOCTYPE from the file on disk, loads the
 * file, checks the root namespace and resets the caches. It must therefore succeed before any
 * other member queries the DOM through the dxl prefix. Header properties decode raw MIME item
 * data, encoded words, base64, quoted-printable and GB2312 text, and the shared encName field
 * changes later decoding once GB2312 appears. OutputToFile writes the header block, the body from
 * GetBody and a table of attachments saved beside the page.
 */
using System;
using System.Xml.Xsl;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LNDParser
{
    /// <summary>
    /// Parses Domino dxl mail documents and renders them as HTML.
    /// </summary>
    public class Dxl : ILNDParser1, ILNDParser
    {
        /// <summary>
        /// Dxl File Dom.
        /// </summary>
        private XmlDocument xmlDom;
        /// <summary>
        /// Document root name space.
        /// </summary>
        private XmlNamespaceManager nsManager;
        /// <summary>
        /// .dxl file name, Fullpath.
        /// </summary>
        private string _filename;
        /// <summary>
        /// Path of the HTML file most recently written by OutputToFile. OutputToStream saves
        /// attachments and ExtractIconFromFile saves icon images relative to its directory, so it
        /// must be set before those run.
        /// </summary>
        private string _htmlFileName;

        /// <summary>
        /// Array of bcc users.
        /// </summary>
        private string[] _Bcc;
        /// <summary>
        /// Array of bcc mail users.
        /// </summary>
        private string[] _BccMail;
        /// <summary>
        /// Array of cc users.
        /// </summary>
        private string[] _Cc;
        /// <summary>
        /// Array of cc mail users.
        /// </summary>
        private string[] _CcMail;
        /// <summary>
        /// Array of to users.
        /// </summary>
        private string[] _To;
        /// <summary>
        /// Array of to mail users.
        /// </summary>
        private string[] _ToMail;
        /// <summary>
        /// Name of from user.
        /// </summary>
        private string _From;
        /// <summary>
        /// From user's mail account.
        /// </summary>
        private string _FromMail;
        /// <summary>
        /// Subject of mail.
        /// </summary>
        private string _Subject;
        /// <summary>
        /// Mail Message ID.
        /// </summary>
        private string _MessageID;
        /// <summary>
        /// Modified time.
        /// </summary>
        private string _ModifiedTime;
        /// <summary>
        /// Sent Date.
        /// </summary>
        private string _SentDate;
        /// <summary>
        /// False delivery reason.
        /// </summary>
        private string _Reason;
        /// <summary>
        /// Route Server 
        /// </summary>
        private string _RouteServer;

        /// <summary>
        /// Namespace that the root document element must declare. Open and IsValidDxl compare its
        /// xmlns attribute with this text, ignoring case. Open also binds the dxl prefix to it, so
        /// every XPath query in the class can address elements through that prefix.
        /// </summary>
        const string NAME_SPACE = "http://www.lotus.com/dxl";

        /// <summary>
        /// Array of Intended Receipient.
        /// </summary>
        private string[] _IntendedReceipient;

        /// <summary>
        /// Array of Attachment Names.
        /// </summary>
        private string[] _attachmentNames;

        /// <summary>
        /// Closes the body and the page; the output methods write it last, after the body and any
        /// attachment table.
        /// </summary>
        const string footer = "</body></html>";

        /// <summary>
        /// Style block for the attachment table. OutputToStream gives that table the sample class,
        /// so the table.sample rule styles each cell. The text is concatenated into header1 and so
        /// lands inside the head element.
        /// </summary>
        const string attachmentTableStyle = "<style type=\"text/css\" encoding=\"UTF-8\">table.attStyle {border-width: 0px;border-spacing: ;border-style: outset;border-color: gray;border-collapse: collapse;background-color: #B0C8E0;}" +
         "table.attStyle th {border-width: 1px;padding: 0px;border-style: inset;border-color: black;-moz-border-radius: ;}" +
         "table.attStyle td {border-width: 1px;padding: 0px;border-style: inset;border-color: black;-moz-border-radius: ;}" +
         "font.wrap {border: 0px solid #000000;white-space: nowrap;width: 80%;overflow:hidden;text-overflow: ellipsis;}" +
         "table.sample td {border-width:1px;padding:1px;border-style:inset;border-color:gray;\tbackground-color: white;-moz-border-radius: ;}</style>";

        /// <summary>
        /// Script for the rendered page. showhide sets the display style of the header details
        /// table and swaps which of the Show/Hide links is visible. Launch wraps the given path in
        /// double quotes and runs it through a WScript.Shell ActiveX object, showing any exception
        /// in an alert. OutputToStream emits links that call both functions.
        /// </summary>
        const string javascript = "<SCRIPT LANGUAGE=\"JavaScript\">" +
                                    "function showhide(tableid,srcid,destid,dis) " +
                                "{\t" +
                                    "document.getElementById(tableid).style.display = dis; " +
                                    "document.getElementById(srcid).style.display = 'none'; " +
                                    "document.getElementById(destid).style.display = ''; " +
                                "}" +
                                " function Launch(filePath)" +
                               "{" +
                                   " var v;" +
                                   " try{" +
                                   "filePath=\"\\\"\"+filePath+\"\\\"\";" +
                                   "v = new ActiveXObject('WScript.Shell');" +
                                   " v.run(filePath);" +
                               "} catch   (e){" +
                               "alert(e)" +
                               " }" +
                           "}" +
                           "</SCRIPT>";

        /// <summary>
        /// Opens the page but leaves the head element open, so OutputToStream can write an optional
        /// base element between this and header1.
        /// </summary>
        const string header = "<html><head>";
        /// <summary>
        /// Finishes the head with the attachment styles, opens the body with a margin of 1 and
        /// appends the script. The functions therefore exist before any link that calls them is
        /// written.
        /// </summary>
        const string header1 = attachmentTableStyle + "</head><body style=\"margin:1\">" + javascript;

        /// <summary>
        /// Base address, set only by Open(filename, baseHref). When empty, attachments go into an
        /// iman subfolder and open through Launch with file URLs. When set, a base element is
        /// emitted, and icons and attachment links are written as bare file names resolved against
        /// it.
        /// </summary>
        private string _baseHref = "";

        /// <summary>
        /// Dxl Parser constructor.
        /// </summary>
        public Dxl()
        {
        }

        /// <summary>
        /// release memory
        /// </summary>
        ~Dxl()
        {
            // Close only drops the DOM reference, so finalization releases nothing else.
            Close();
        }

        /// <summary>
        /// check validity
        /// </summary>
        /// <param name="dxlPath"></param>
        /// <returns></returns>
        private bool IsValidDxl(string dxlPath,ref string tempDxlPath)
        {
            // Validation has a side effect: DeleteDtdInfo rewrites dxlPath in place without its
            // DOCTYPE declaration, and on success tempDxlPath ends up equal to dxlPath. Returns
            // false when the file is missing, when the rewrite fails (tempDxlPath becomes empty),
            // or when the first document element's xmlns differs from NAME_SPACE. XML parse errors
            // from Load are not caught here; they surface in the caller's try block.
            bool rslt = false;
            string documentNamespace = string.Empty;
            if (System.IO.File.Exists(dxlPath))
            {
                // Builds a path in an imanem subfolder of the user's temp folder, creating the
                // folder if needed. Any earlier file of the same name there is deleted before
                // DeleteDtdInfo replaces tempDxlPath with its own result.
                string tempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "imanem");
                if (!System.IO.Directory.Exists(tempPath))
                {
                    System.IO.Directory.CreateDirectory(tempPath);
                }
                tempDxlPath = System.IO.Path.Combine(tempPath, System.IO.Path.GetFileName( dxlPath));

                if (File.Exists(tempDxlPath))
                {
                    File.Delete(tempDxlPath);
                }
                DeleteDtdInfo(dxlPath, ref tempDxlPath);
                // An empty path is DeleteDtdInfo's failure signal; in that case nothing is loaded
                // and the result stays false.
                if (tempDxlPath.Length > 0)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(tempDxlPath);
                    // Takes the first element named document anywhere in the file.
                    // GetElementsByTagName matches the qualified name, so a prefixed element would
                    // not be found and the namespace would stay empty.
                    XmlNodeList nodeList = doc.GetElementsByTagName("document");
                    if (nodeList.Count > 0)
                    {
                        XmlNode node = nodeList[0];
                        if (node != null)
                        {
                            if (node.Attributes["xmlns"] != null)
                            {
                                documentNamespace = node.Attributes["xmlns"].Value;
                            }
                        }
                    }
                    // string.Compare with ignoreCase true returns 0 for equal text, so only a
                    // matching namespace sets the result. A missing xmlns attribute leaves
                    // documentNamespace empty, which fails the test.
                    if (0 == string.Compare(documentNamespace, NAME_SPACE, true))
                    {
                        rslt = true;
                    }
                }
            }
            return rslt;
        }

        /// <summary>
        /// Result of the last validity check. It starts true, and Open updates it only when
        /// checkValidity is true, so Open(filename, baseHref) keeps whatever the previous call
        /// left. While it is false, header properties return their cleared fields and the output
        /// methods write an error page.
        /// </summary>
        bool _bValidDXL = true;

        /// <summary>
        /// flag to check if drx file is valid one.
        /// </summary>
        /// <returns></returns>
        public bool IsValid
        {
            get { return _bValidDXL; }
        }

        /// <summary>
        /// Character set the parser assumes for the message. It starts as utf-8 and is switched to
        /// gb2312 by ProcessGB2312, GetItemText and GetBody whenever they meet that charset;
        /// nothing in the class sets it back, not even Open. Once switched, Subject starts from raw
        /// item text and goes through ProcessGB2312, To keeps non-ASCII characters, and
        /// GetItemTextList sends every raw list item through the GB2312 decoder.
        /// </summary>
        string encName = "utf-8";

        private bool LoadDxl(XmlDocument doc, string dxlPath)
        {
            var rsl = false;
            if (doc != null && dxlPath != null && System.IO.File.Exists(dxlPath))
            {
                try
                {
                    string contents = System.IO.File.ReadAllText(dxlPath);
                    int startIndex = contents.IndexOf("<!DOCTYPE", StringComparison.OrdinalIgnoreCase);
                    if (startIndex >= 0)
                    {
                        int endIndex = contents.IndexOf("<document", StringComparison.OrdinalIgnoreCase);
                        if (endIndex >= 0)
                        {
                            contents = contents.Substring(0, startIndex)
                                + contents.Substring(endIndex);
                        }
                    }

                    using (var stringReader = new StringReader(contents))
                    {
                        // Reading through a StringReader lets the trimmed text be parsed without
                        // writing a temporary file.
                        doc.Load(stringReader);
                    }

                    rsl = true;
                }
                catch (Exception)
                {
                }
            }

            return rsl;
        }

        /// <summary>
        /// delete dtd from dxl file
        /// </summary>
        /// <param name="nodeData"></param>
        private void DeleteDtdInfo(string dxlFileName, ref string dxlTrgtPath)
        {
            // Rewrites dxlFileName in place with the DTD declaration removed and sets dxlTrgtPath
            // to dxlFileName. The work goes through a sibling file: for mail.dxl that is
            // mail_Temp.dxl in the same folder, which is copied back over the source and then
            // deleted. Any exception sets dxlTrgtPath to an empty string, which callers test for.
            // A missing source leaves dxlTrgtPath unchanged.
            if (File.Exists(dxlFileName))
            {
                try
                {
                    dxlTrgtPath = Path.Combine(Path.GetDirectoryName(dxlFileName), Path.GetFileNameWithoutExtension(dxlFileName));
                    dxlTrgtPath += "_Temp" + Path.GetExtension(dxlFileName);

                    string startNode = "<!DOCTYPE";

                    FileStream f = File.Open(dxlFileName, FileMode.Open, FileAccess.Read);
                    if (!Directory.Exists(Path.GetDirectoryName(dxlTrgtPath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(dxlTrgtPath));
                    }
                    FileStream t = File.Open(dxlTrgtPath, FileMode.Create, FileAccess.Write);
                    // The declaration is looked for only in the first 1000-byte block, so it must
                    // start within that block to be removed. Those bytes are decoded as UTF-8 for
                    // the search.
                    int length = 1000;
                    byte[] data = new byte[length];
                    int reads = f.Read(data, 0, length);
                    string s = UTF8Encoding.UTF8.GetString(data, 0, reads);
                    // Without a declaration, the first block is copied byte for byte.
                    int nPos = s.IndexOf(startNode);
                    if (nPos < 0)
                    {
                        t.Write(data, 0, reads);
                    }
                    else
                    {
                        // The declaration is taken to end at the first dtd'> after it. The text
                        // before it, minus the character just before <!DOCTYPE, and the text after
                        // that end are re-encoded and written. If no end is found, nothing from
                        // the first block is written.
                        int eNode = s.IndexOf("dtd'>", nPos);
                        if (eNode >= 0)
                        {
                            string s1 = s.Substring(0, nPos - 1) + s.Substring(eNode + "dtd'>".Length);
                            data = UTF8Encoding.UTF8.GetBytes(s1);
                            t.Write(data, 0, s1.Length);
                        }
                    }
                    // Copies the rest in 1000-byte blocks. A later block whose decoded text
                    // contains <!DOCTYPE is left out entirely, and the loop ends when Read returns
                    // 0.
                    data = new byte[length];
                    while (reads > 0)
                    {
                        reads = f.Read(data, 0, length);
                        s = UTF8Encoding.UTF8.GetString(data);
                        if (reads > 0)
                            nPos = s.IndexOf(startNode);

                        if (nPos < 0 && reads > 0)
                        {
                            t.Write(data, 0, reads);
                        }
                    }
                    f.Close();
                    t.Close();
                    // The source may be read-only. Its flag is captured, cleared so File.Copy can
                    // overwrite the file, and restored on the same FileInfo after the temporary
                    // copy is deleted.
                    FileInfo info = new FileInfo(dxlFileName);
                    bool rd = info.IsReadOnly;
                    info.IsReadOnly = false;
                    File.Copy(dxlTrgtPath, dxlFileName, true);
                    File.Delete(dxlTrgtPath);
                    dxlTrgtPath = dxlFileName;
                    info.IsReadOnly = rd;
                }
                catch
                {
                    // An empty target tells IsValidDxl that the rewrite failed; Open(filename,
                    // baseHref) passes this value on as the file to open.
                    dxlTrgtPath = "";
                }
            }
        }

        /// <summary>
        /// Opens .dxl file by loading document object.
        /// </summary>
        public int Open(string filename)
        {
            // Validates and loads in one step; the validity check also strips the DTD from the
            // file on disk.
            return Open(filename, true);
        }

        public int Open(string filename, string baseHref)
        {
            // Rendering with a base address: the DTD is stripped from the file in place, then the
            // file is loaded without the validity pre-check, so _bValidDXL keeps its current
            // value. Open still returns -1 when the root namespace differs.
            _baseHref = baseHref;
            DeleteDtdInfo(filename, ref filename);
            return Open(filename, false);
        }

        public string GetStringFromResource(string strId)
        {
            // Looks strId up in the LNDParserResources resource set of this assembly.
            // ResourceManager.GetString returns null for a name that is not in the set. strId
            // itself is returned only when the lookup throws, for example when the resource set
            // cannot be found.
            string str = strId;
            try
            {
                str = (new System.Resources.ResourceManager("LNDParser.LNDParserResources",
                    System.Reflection.Assembly.GetExecutingAssembly())).GetString(strId);
            }
            catch
            {
            }
            return str;
        }

        /// <summary>
        /// Opens .dxl file by loading document object.
        /// </summary>
        public int Open(string filename, bool checkValidity)
        {
            // Clears the cached fields so the lazy properties rebuild them from the newly loaded
            // document.
            _Bcc = null;
            _BccMail = null;
            _Cc = null;
            _CcMail = null;
            _To = null;
            _ToMail = null;
            _From = null;
            _FromMail = null;
            _Subject = null;
            _MessageID = null;
            _ModifiedTime = null;
            _SentDate = null;
            _Reason = null;
            _RouteServer = null;
            _attachmentNames = null;

            // Return codes: 0 when the document loaded, and also when the file does not exist,
            // since nRet keeps its initial value. 1 when the validity check failed or any
            // exception was thrown. -1 when the root namespace does not match NAME_SPACE.
            int nRet = 0;
            try
            {
                if (File.Exists(filename))
                {
                    if (checkValidity)
                    {
                        // filename is passed by reference, so after the check it names the file
                        // IsValidDxl actually handled: the same path on success, or an empty
                        // string after a failed rewrite.
                        _bValidDXL = IsValidDxl(filename,ref filename);
                    }
                    if (_bValidDXL)
                    {
                        xmlDom = new XmlDocument();
                        xmlDom.Load(filename);
                        _filename = filename;
                        XmlNodeList vNodeList = xmlDom.GetElementsByTagName("document");
                        string documentNamespace = string.Empty;
                        if (vNodeList.Count > 0)
                        {
                            XmlNode node = vNodeList[0];
                            if (node != null)
                            {
                                if (node.Attributes["xmlns"] != null)
                                {
                                    documentNamespace = node.Attributes["xmlns"].Value;
                                }
                            }
                        }
                        // Checked again here because, with checkValidity false, no earlier check
                        // ran. A mismatch returns -1 before the namespace manager is built.
                        if (0 != string.Compare(documentNamespace, NAME_SPACE, true))
                        {
                            return -1;
                        }
                        // The manager is bound to this document's name table and maps the dxl
                        // prefix to NAME_SPACE. Every SelectNodes call in the class passes it,
                        // because unprefixed XPath 1.0 names only match elements without a
                        // namespace.
                        nsManager = new XmlNamespaceManager(xmlDom.NameTable);
                        nsManager.AddNamespace("dxl", NAME_SPACE);
                    }
                    else
                    {
                        nRet = 1;
                    }
                }
            }
            catch (Exception e)
            {
                string a = e.Message;
                // Any load or parse exception, including one raised inside IsValidDxl, is reported
                // as 1; the message is not passed on.
                nRet = 1;
            }
            return nRet;
        }

        /// <summary>
        /// Close Dom File.
        /// </summary>
        public void Close()
        {
            // Drops only the DOM. Cached header arrays and nsManager stay, and members that query
            // xmlDom need another Open before use.
            xmlDom = null;
        }

        /// <summary>
        /// Returns File Name.
        /// </summary>
        public string DxlFileName
        {
            get { return _filename; }
        }

        /// <summary>
        /// Returns Document ID.
        /// </summary>
        public string MessageID
        {
            get
            {
                // The field is only read here. With a valid document, each read reloads $MessageID
                // and HTML-decodes it, so entities such as &lt; come back as literal characters.
                if (_MessageID == null)
                {
                    if (_bValidDXL)
                    {
                        string str;
                        GetItemText("$MessageID", out str);
                        str = System.Web.HttpUtility.HtmlDecode(str);
                        return str;
                    }
                }
                return _MessageID;
            }
        }
        /// <summary>
        /// Returns Message Subject.
        /// </summary>
        public string Subject
        {
            get
            {
                // Each call re-reads the Subject item. GetStringFromByRemoving drops everything up
                // to and including a 'Subject:' label (any case) and decodes encoded-word or
                // GB2312 text. Removing CR and LF then joins folded header lines into one line.
                if (_Subject == null)
                {
                    if (_bValidDXL)
                    {
                        string str;
                        GetItemText("Subject", out str);

                        str = GetStringFromByRemoving(str, "Subject:");

                        str = str.Replace("\r", "");
                        str = str.Replace("\n", "");

                        return str;
                    }
                }
                return _Subject;
            }
        }

        /// <summary>
        /// Returns Modified Time.
        /// </summary>
        public string ModifiedTime
        {
            get
            {
                if (_ModifiedTime == null)
                {
                    if (_bValidDXL)
                    {
                        string str;
                        // Unlike the other dates, this comes from the modified element under
                        // noteinfo via GetText, not from an item. Non-printable characters are
                        // stripped and any 'Date:' label removed; the date is not reformatted.
                        GetText("modified", out str);
                        str = GetStringFromByRemoving(RemoveUnknownCharacters(str), "Date:");
                        return str;
                    }
                }
                return _ModifiedTime;
            }
        }

        /// <summary>
        /// Returns Send Date .
        /// </summary>
        public string SentDate
        {
            get
            {
                if (_SentDate == null)
                {
                    if (_bValidDXL)
                    {
                        string str;
                        // Returns the PostedDate item as stored, cleaned only of non-printable
                        // characters and a 'Date:' prefix; SendTime reads the same item and
                        // reformats it.
                        GetItemText("PostedDate", out str);
                        str = GetStringFromByRemoving(RemoveUnknownCharacters(str), "Date:");
                        return str;
                    }
                }
                return _SentDate;
            }
        }

        private string ProcessGB2312(string result, string remove)
        {
            // Decodes a GB2312 subject. encName is set first, so even a failed decode switches
            // later reads to GB2312 handling. The input must be base64. The decoded text is
            // trimmed to what follows the last NUL, characters with code 20 or below are dropped,
            // and the result is cut before the first occurrence of remove. If remove does not
            // occur, Substring throws and the filtered text is returned. If base64 decoding fails,
            // the input comes back unchanged.
            encName = "gb2312";

            Encoding enc = Encoding.GetEncoding(encName);
            try
            {
                byte[] bytes = Convert.FromBase64String(result);
                result = enc.GetString(bytes);
                int pos = result.LastIndexOf('\0');
                result = result.Substring(pos + 1);
                string res = "";
                foreach (char ch in result)
                {
                    if (ch > 20)
                    {
                        res += ch.ToString();
                    }
                }
                result = res;
                result = result.Substring(0, result.IndexOf(remove));
            }
            catch { }
            return result;
        }
        private string GetStringFromByRemoving(string data, string remove)
        {
            // Upper-casing both sides makes the label search case-insensitive. Example: data
            // 'Subject: Hello' with remove 'Subject:' gives ' Hello', keeping the leading space.
            // When the label is absent, the whole string is processed.
            int nPos = data.ToUpper().IndexOf(remove.ToUpper());
            string itemString = data;
            if (nPos >= 0)
            {
                itemString = data.Substring(nPos + remove.Length);
            }
            // GB2312 handling takes precedence. A Subject read after encName was switched, or any
            // text containing gb2312, goes through ProcessGB2312 with the same label, so the label
            // cut applies to the decoded text.
            if (String.Compare(remove, "Subject:", true) == 0 && encName == "gb2312")
            {
                itemString = ProcessGB2312(itemString, remove);
            }
            else if (itemString.IndexOf("gb2312") >= 0)
            {
                itemString = ProcessGB2312(itemString, remove);
            }
            else
            {
                // MIME encoded words in base64 form. Every '=?UTF-8?B?' marker and every '?='
                // terminator is deleted, and the joined remainder is decoded as a single base64
                // string. Example: '=?UTF-8?B?<a>?= =?UTF-8?B?<b>?=' becomes '<a> <b>' before
                // decoding. If decoding fails, the marker-free text is kept.
                nPos = itemString.IndexOf("=?UTF-8?B?", 0, StringComparison.OrdinalIgnoreCase);
                if (nPos >= 0)
                {
                    while (nPos >= 0)
                    {
                        // Replace removes every copy of the 10-character marker exactly as it is
                        // spelled at nPos; the case-insensitive search then repeats for any other
                        // spelling.
                        itemString = itemString.Replace(itemString.Substring(nPos, 10), "");
                        nPos = itemString.IndexOf("=?UTF-8?B?", 0, StringComparison.OrdinalIgnoreCase);
                    }
                    itemString = itemString.Replace("?=", "");
                    try
                    {
                        itemString = Encoding.UTF8.GetString(Convert.FromBase64String(itemString));
                    }
                    catch
                    {
                    }
                }
                else
                {
                    // Same stripping for the quoted-printable marker. The payload goes through
                    // DecodeQuotedPrintables and then a base64 decode; if the base64 step throws,
                    // the quoted-printable result is kept.
                    nPos = itemString.IndexOf("=?UTF-8?Q?", 0, StringComparison.OrdinalIgnoreCase);
                    if (nPos >= 0)
                    {
                        while (nPos >= 0)
                        {
                            itemString = itemString.Replace(itemString.Substring(nPos, 10), "");
                            nPos = itemString.IndexOf("=?UTF-8?Q?", 0, StringComparison.OrdinalIgnoreCase);
                        }
                        itemString = itemString.Replace("?=", "");
                        try
                        {
                            itemString = DecodeQuotedPrintables(itemString);
                            itemString = Encoding.UTF8.GetString(Convert.FromBase64String(itemString));
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return itemString;
        }

        /// <summary>
        /// Returns False Delivery Reason.
        /// </summary>
        public string Reason
        {
            get
            {
                if (_Reason == null)
                {
                    if (_bValidDXL)
                    {
                        string data;
                        GetItemText("FailureReason", out data);

                        // Removes everything through the first colon, so 'Reason: text' yields '
                        // text'; a reason without a colon is returned whole.
                        return GetStringFromByRemoving(RemoveUnknownCharacters(data), ":");
                    }
                }
                return _Reason;
            }
        }

        /// <summary>
        /// Returns Route Servers.
        /// </summary>
        public string RouteServer
        {
            get
            {
                if (_RouteServer == null)
                {
                    if (_bValidDXL)
                    {
                        string data;
                        GetItemText("RouteServers", out data);

                        // Same colon-prefix removal as Reason, applied to the RouteServers item;
                        // GetItemText uses only the first item of that name.
                        return GetStringFromByRemoving(RemoveUnknownCharacters(data), ":");
                    }
                }
                return _RouteServer;
            }
        }

        /// <summary>
        /// returns Intended Receipient.
        /// </summary>
        public string[] IntendedReceipient
        {
            get
            {
                if (_bValidDXL)
                {
                    // Unlike the other header properties, this one caches its result in
                    // _IntendedReceipient, and it returns null rather than the field when the
                    // document is invalid. When GetItemTextList returns false, the out argument
                    // still assigns the field, so that list is cached without the cleanup below.
                    if (_IntendedReceipient == null)
                    {
                        if (GetItemTextList("IntendedRecipient", out _IntendedReceipient))
                        {
                            _IntendedReceipient = RemoveUnknownCharacters(_IntendedReceipient);
                            // Each entry loses its text up to the first colon, so 'Label: user'
                            // becomes ' user'.
                            for (int vstr = 0; vstr < _IntendedReceipient.Length; vstr++)
                            {
                                _IntendedReceipient[vstr] = GetStringFromByRemoving(_IntendedReceipient[vstr], ":");
                            }
                        }
                    }
                    return _IntendedReceipient;
                }
                return null;
            }
        }

        /// <summary>
        /// Returns From user's mail.
        /// </summary>
        public string FromMail
        {
            get
            {
                if (_FromMail == null)
                {
                    if (_bValidDXL)
                    {
                        string data;
                        GetItemText("INetFrom", out data);
                        // INetFrom holds the internet address. After printable-ASCII filtering and
                        // colon-prefix removal, RemoveCanonicalName strips the CN=, OU=, O= and C=
                        // tokens.
                        return RemoveCanonicalName(GetStringFromByRemoving(RemoveUnknownCharacters(data), ":"));
                    }
                }
                return _FromMail;
            }
        }

        /// <summary>
        /// Returns From Name.
        /// </summary>
        public string From
        {
            get
            {
                if (_From == null)
                {
                    if (_bValidDXL)
                    {
                        string data;
                        GetItemText("From", out data);
                        // The From item holds the hierarchical name; the same cleanup turns
                        // 'CN=User/OU=Unit/O=Org' into 'User/Unit/Org'.
                        return RemoveCanonicalName(GetStringFromByRemoving(RemoveUnknownCharacters(data), ":"));
                    }
                }
                return _From;
            }
        }

        /// <summary>
        /// Retrieves the shipping date and time.
        /// </summary>
        public string SendTime
        {
            get
            {
                // Tries up to three parsers and returns the short general pattern g of the current
                // culture; an invalid document yields an empty string. Text that fails the first
                // two parsers and mentions neither PST nor PDT is returned as cleaned. The first
                // parser is Convert.ToDateTime with the current culture.
                string str = "";
                if (_bValidDXL)
                {
                    GetItemText("PostedDate", out str);
                    str = GetStringFromByRemoving(RemoveUnknownCharacters(str), ":");
                    DateTime dt;
                    try
                    {
                        dt = Convert.ToDateTime(str);
                        str = dt.ToString("g");
                    }
                    catch
                    {
                        try
                        {
                            // Second parser: a compact form with the year at 0-3, month 4-5, day
                            // 6-7, one separator character at 8, hour 9-10, minute 11-12 and
                            // second 13-14. A signed zone offset follows, located by the first '+'
                            // or, failing that, the first '-'.
                            int year = Convert.ToInt32(str.Substring(0, 4));
                            int nMonth = Convert.ToInt32(str.Substring(4, 2));
                            int nDay = Convert.ToInt32(str.Substring(6, 2));
                            int nHour = Convert.ToInt32(str.Substring(9, 2));
                            int nMin = Convert.ToInt32(str.Substring(11, 2));
                            int sec = Convert.ToInt32(str.Substring(13, 2));
                            int nPos = str.IndexOf('+');
                            if (nPos == -1)
                            {
                                nPos = str.IndexOf('-');
                            }
                            // bAdd is 1 for a '+' sign. Offset hours come from the two digits
                            // after the sign, and minutes from the next two when four digits
                            // follow it. Example: '+0530' gives a 5:30 span that is subtracted;
                            // '-0800' gives an 8:00 span that is added. ToLocalTime treats the
                            // resulting unspecified-kind value as UTC.
                            int bAdd = str.Substring(nPos, 1) == "+" ? 1 : 0;
                            int hourOff = Convert.ToInt32(str.Substring(nPos + 1, 2));
                            int minOff = 0;
                            if (str.Length >= nPos + 5)
                            {
                                minOff = Convert.ToInt32(str.Substring(nPos + 3, 2));
                            }
                            dt = new DateTime(year, nMonth, nDay, nHour, nMin, sec);
                            TimeSpan dOff = new TimeSpan(hourOff, minOff, 0);
                            DateTime dt1 = (bAdd == 0) ? dt.Add(dOff) : dt.Subtract(dOff);
                            DateTime dt2 = dt1.ToLocalTime();
                            str = dt2.ToString("g");
                        }
                        catch
                        {
                            // Third parser, reached only when the compact form fails. A PST or PDT
                            // zone name, with or without parentheses, is removed and the rest
                            // parsed. Then 8 or 7 hours are added to reach UTC before converting
                            // to local time. A parse error here is not caught and leaves the
                            // getter.
                            if (str.ToUpper().IndexOf("PST") >= 0)
                            {
                                str = str.ToUpper().Replace("(PST)", "");
                                str = str.ToUpper().Replace("PST", "");
                                dt = Convert.ToDateTime(str);
                                DateTime dt1 = dt.Add(new TimeSpan(8, 0, 0));
                                DateTime dt2 = dt1.ToLocalTime();
                                str = dt2.ToString("g");
                            }
                            else if (str.ToUpper().IndexOf("PDT") >= 0)
                            {
                                str = str.ToUpper().Replace("(PDT)", "");
                                str = str.ToUpper().Replace("PDT", "");

                                dt = Convert.ToDateTime(str);
                                DateTime dt1 = dt.Add(new TimeSpan(7, 0, 0));
                                DateTime dt2 = dt1.ToLocalTime();
                                str = dt2.ToString("g");
                            }
                        }
                    }
                }
                return str;
            }
        }

        /// <summary>
        /// Retrieves the delivery date and time.
        /// </summary>
        public string DeliveryDate
        {
            get
            {
                // Same three-stage parsing and formatting as SendTime, applied to the DeliveryDate
                // item; the report pages in GetBodyAsText show it as the delivery or receipt time.
                string str = "";
                if (_bValidDXL)
                {
                    GetItemText("DeliveryDate", out str);
                    str = GetStringFromByRemoving(RemoveUnknownCharacters(str), ":");
                    DateTime dt;
                    try
                    {
                        dt = Convert.ToDateTime(str);
                        str = dt.ToString("g");
                    }
                    catch
                    {
                        try
                        {
                            int year = Convert.ToInt32(str.Substring(0, 4));
                            int nMonth = Convert.ToInt32(str.Substring(4, 2));
                            int nDay = Convert.ToInt32(str.Substring(6, 2));
                            int nHour = Convert.ToInt32(str.Substring(9, 2));
                            int nMin = Convert.ToInt32(str.Substring(11, 2));
                            int sec = Convert.ToInt32(str.Substring(13, 2));
                            int nPos = str.IndexOf('+');
                            if (nPos == -1)
                            {
                                nPos = str.IndexOf('-');
                            }
                            int bAdd = str.Substring(nPos, 1) == "+" ? 1 : 0;
                            int hourOff = Convert.ToInt32(str.Substring(nPos + 1, 2));
                            int minOff = 0;
                            if (str.Length >= nPos + 5)
                            {
                                minOff = Convert.ToInt32(str.Substring(nPos + 3, 2));
                            }
                            dt = new DateTime(year, nMonth, nDay, nHour, nMin, sec);
                            TimeSpan dOff = new TimeSpan(hourOff, minOff, 0);
                            DateTime dt1 = (bAdd == 0) ? dt.Add(dOff) : dt.Subtract(dOff);
                            DateTime dt2 = dt1.ToLocalTime();
                            str = dt2.ToString("g");
                        }
                        catch
                        {
                            if (str.ToUpper().IndexOf("PST") >= 0)
                            {
                                str = str.ToUpper().Replace("(PST)", "");
                                str = str.ToUpper().Replace("PST", "");
                                dt = Convert.ToDateTime(str);
                                DateTime dt1 = dt.Add(new TimeSpan(8, 0, 0));
                                DateTime dt2 = dt1.ToLocalTime();
                                str = dt2.ToString("g");
                            }
                            else if (str.ToUpper().IndexOf("PDT") >= 0)
                            {
                                str = str.ToUpper().Replace("(PDT)", "");
                                str = str.ToUpper().Replace("PDT", "");

                                dt = Convert.ToDateTime(str);
                                DateTime dt1 = dt.Add(new TimeSpan(7, 0, 0));
                                DateTime dt2 = dt1.ToLocalTime();
                                str = dt2.ToString("g");
                            }
                        }
                    }
                }
                return str;
            }
        }

        private string RemoveCanonicalName(string data)
        {
            // Removal is by plain substring, so a token is dropped wherever it appears in the
            // text, not only at the start of a name part.
            data = data.Replace("CN=", "");
            data = data.Replace("OU=", "");
            data = data.Replace("O=", "");
            data = data.Replace("C=", "");
            return data;
        }

        /// <summary>
        /// Returns mail of To users.
        /// </summary>
        public string[] ToMail
        {
            get
            {
                // The && chain calls GetItemTextList only while the cache is empty and the
                // document is valid. InetSendTo entries are reduced to printable ASCII, cut after
                // their first colon and stripped of name tokens. ValidateArrayData then drops
                // emptied entries, and the result stays cached until Open clears it.
                if ((_ToMail == null) && (_bValidDXL) &&
                    GetItemTextList("InetSendTo", out _ToMail))
                {
                    _ToMail = RemoveUnknownCharacters(_ToMail);
                    for (int tstr = 0; tstr < _ToMail.Length; tstr++)
                    {
                        _ToMail[tstr] = RemoveCanonicalName(GetStringFromByRemoving(_ToMail[tstr], ":"));
                    }
                    ValidateArrayData(ref _ToMail);
                }

                return _ToMail;
            }
        }
        /// <summary>
        /// Returns To user names.
        /// </summary>
        public string[] To
        {
            get
            {
                if ((_To == null) && (_bValidDXL) &&
                    GetItemTextList("SendTo", out _To))
                {
                    // After a GB2312 switch the ASCII filter is skipped, since it would delete
                    // every non-ASCII character of the decoded names.
                    if (encName != "gb2312")
                    {
                        _To = RemoveUnknownCharacters(_To);
                    }
                    for (int tstr = 0; tstr < _To.Length; tstr++)
                    {
                        _To[tstr] = RemoveCanonicalName(GetStringFromByRemoving(_To[tstr], ":"));
                    }
                    ValidateArrayData(ref _To);
                }
                return _To;
            }
        }

        /// <summary>
        /// Returns mail of Cc users
        /// </summary>
        public string[] CcMail
        {
            get
            {
                // CcMail, Cc, BccMail and Bcc follow the ToMail pattern with the InetCopyTo,
                // CopyTo, InetBlindCopyTo and BlindCopyTo items.
                if ((_CcMail == null) && (_bValidDXL) &&
                    GetItemTextList("InetCopyTo", out _CcMail))
                {
                    _CcMail = RemoveUnknownCharacters(_CcMail);
                    for (int cstr = 0; cstr < _CcMail.Length; cstr++)
                    {
                        _CcMail[cstr] = RemoveCanonicalName(GetStringFromByRemoving(_CcMail[cstr], ":"));
                    }
                    ValidateArrayData(ref _CcMail);
                }
                return _CcMail;
            }
        }

        /// <summary>
        /// Returns Cc user names.
        /// </summary>
        public string[] Cc
        {
            get
            {
                // Unlike To, Cc applies the ASCII filter even after a GB2312 switch, so decoded
                // names lose their non-ASCII characters.
                if ((_Cc == null) && (_bValidDXL) &&
                    GetItemTextList("CopyTo", out _Cc))
                {
                    _Cc = RemoveUnknownCharacters(_Cc);
                    for (int cstr = 0; cstr < _Cc.Length; cstr++)
                    {                        
                        _Cc[cstr] = RemoveCanonicalName(GetStringFromByRemoving(_Cc[cstr], ":"));
                    }
                    ValidateArrayData(ref _Cc);
                }
                return _Cc;
            }
        }

        /// <summary>
        /// Returns Mails of Bcc users.
        /// </summary>
        public string[] BccMail
        {
            get
            {
                if ((_BccMail == null) && (_bValidDXL) &&
                    GetItemTextList("InetBlindCopyTo", out _BccMail))
                {
                    _BccMail = RemoveUnknownCharacters(_BccMail);
                    for (int bstr = 0; bstr < _BccMail.Length; bstr++)
                    {                        
                        _BccMail[bstr] = RemoveCanonicalName(GetStringFromByRemoving(_BccMail[bstr], ":"));
                    }
                    ValidateArrayData(ref _BccMail);
                }
                return _BccMail;
            }
        }

        /// <summary>
        /// Returns Bcc User names.
        /// </summary>
        public string[] Bcc
        {
            get
            {
                if ((_Bcc == null) && (_bValidDXL) &&
                    GetItemTextList("BlindCopyTo", out _Bcc))
                {
                    _Bcc = RemoveUnknownCharacters(_Bcc);
                    for (int bstr = 0; bstr < _Bcc.Length; bstr++)
                    { 
                        _Bcc[bstr] = RemoveCanonicalName(GetStringFromByRemoving(_Bcc[bstr], ":"));
                    }
                    ValidateArrayData(ref _Bcc);
                }
                return _Bcc;
            }
        }

        /// <summary>
        /// Returns Raw Mail Contents.
        /// </summary>
        public string Body
        {
            get
            {
                // Returns one preferred body part rather than the full rendering that GetBody
                // builds. GetItemNode is asked for the Body item whose raw header contains
                // 'Content-Type: text/html'. Raw items are cut at the header, rich-text items go
                // through RichTextToHtml, and an invalid document yields an empty string.
                string rslt = string.Empty;
                if (_bValidDXL)
                {
                    XmlNode itemNode;
                    GetItemNode("Body", out itemNode, preferred : "Content-Type: text/html");

                    if (IsRaw(itemNode))
                    {
                        object oRaw = GetRawObject(itemNode);
                        if (oRaw != null)
                        {
                            rslt = oRaw.ToString();
                            // The quoted-printable flag is read from the header before the header
                            // is cut off at the first blank line; for 'headers\r\n\r\nbody' only
                            // 'body' remains.
                            bool qpEncoded = false;
                            if(rslt.IndexOf("Content-Transfer-Encoding: quoted-printable",StringComparison.OrdinalIgnoreCase)>=0)
                            {
                                qpEncoded= true;
                            }
                            int nPos = rslt.IndexOf("\r\n\r\n");
                            if (nPos >= 0)
                            {
                                rslt = rslt.Substring(nPos + 4);
                            }
                            if (nPos < 0)
                            {
                                nPos = rslt.IndexOf("\r\n\r\n\r\n");
                            }
                            if (qpEncoded)
                            {
                                // toHtmlFormat true turns bytes above 127 into numeric character
                                // references, e.g. =E9 becomes &#xE9;, so they survive as entities
                                // in the HTML.
                                rslt = DecodeQuotedPrintables(rslt, true);
                            }
                            // Line breaks become <br> only when a header separator was found: soft
                            // breaks ('=' before CRLF) first, then the remaining CRLF pairs.
                            if (nPos >= 0)
                            {
                                if (rslt.IndexOf("=\r\n") >= 0)
                                {
                                    rslt = rslt.Replace("=\r\n", "<br>");
                                }
                                if (rslt.IndexOf("\r\n") >= 0)
                                {
                                    rslt = rslt.Replace("\r\n", "<br>");
                                }
                            }
                        }
                        else
                        {
                            // GetRawObject returns null for item types it does not decode. The
                            // body is then taken from the document's serialized XML, between the
                            // text --CUSTOMBODY and the next -->, which must come after the
                            // marker.
                            string strXml = itemNode.OwnerDocument.InnerXml;
                            int nPos = strXml.IndexOf("--CUSTOMBODY");
                            if (nPos != -1)
                            {
                                nPos += "--CUSTOMBODY".Length;
                            }
                            if (nPos != -1)
                            {
                                int ntPos = strXml.IndexOf("-->", nPos);
                                if (ntPos > nPos)
                                {
                                    rslt = strXml.Substring(nPos, ntPos - nPos);
                                }
                            }
                        }
                    }
                    else
                    {
                        rslt = RichTextToHtml(itemNode);
                    }
                    if (rslt != null)
                    {
                        // Collapses spaces encoded as =20 before a break. The loop repeats because
                        // one pass can leave a new match: '=20=20<br>' becomes '=20<br>' and then
                        // '<br>'.
                        bool bFound = (rslt.IndexOf("=20<br>") >= 0);
                        while (bFound)
                        {
                            rslt = rslt.Replace("=20<br>", "<br>");
                            bFound = rslt.IndexOf("=20<br>") >= 0;
                        }
                    }
                }
                return rslt;
            }
        }
        /// <summary>
        /// Remove Unknown Character in string.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private static string[] RemoveUnknownCharacters(string[] data)
        {
            // Applies the single-string filter to every entry. A null array would throw, and the
            // callers only pass lists that GetItemTextList has filled.
            ArrayList list = new ArrayList();
            foreach (string str in data)
            {
                list.Add(RemoveUnknownCharacters(str));
            }
            return (string[])list.ToArray(typeof(string));
        }

        private static string RemoveUnknownCharacters(string data)
        {
            StringBuilder str = new StringBuilder();
            string cstr = data;
            for (int p = 0; p < cstr.Length; p++)
            {
                char ch = cstr[p];
                if (ch >= ' ' && ch <= '~')
                {
                    str.Append(ch);
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Returns AttachmentNames.
        /// </summary>
        public string[] AttachmentNames
        {
            get
            {
                // Built once from GetAttachedFileNames and kept until Open clears it. For an
                // invalid document that method yields an empty list, so the array is empty rather
                // than null.
                if (_attachmentNames == null)
                {
                    List<string> attachedFiles = GetAttachedFileNames();

                    /* Allocate space for attachment names array. */
                    _attachmentNames = attachedFiles.ToArray();

                }
                return _attachmentNames;
            }
        }

        /// <summary>
        /// Saves the attached file at the given index.
        /// </summary>
        /// <param name="attachmentName">name of Attachment file.</param>
        /// <param name="nAttachmentIndex">index of the attachment.</param>
        /// <param name="targetFileName">target file name.</param>
        /// <param name="outputDirectory">output directory.</param>
        /// <returns>
        /// returns 0, if attachment is saved.
        /// returns 80, if file already exist.
        /// returns 1 if the attachment is not found.
        /// </returns>
        public int SaveAttachment(string attachmentName, int nAttachmentIndex, string targetFileName, string outputDirectory)
        {
            // Attachments are addressed by position among the filedata elements of file elements
            // under $FILE items, in document order. Returns 1 when there are none.
            XmlNodeList nodeList = xmlDom.SelectNodes(@"//dxl:item[@name='$FILE']//dxl:file[@name]/dxl:filedata", nsManager);
            if (nodeList.Count == 0)
            {
                return 1;
            }
            // The XmlNodeList indexer returns null for an index outside the list, which takes the
            // not-found branch below.
            XmlNode fileNode = nodeList[nAttachmentIndex];
            if (fileNode != null)
            {
                byte[] myData = null;
                string targetFn = string.Empty;
                string xdata = fileNode.InnerText;
                if (xdata.Length > 0)
                {
                    // The element text is base64; an empty element leaves myData null.
                    myData = Convert.FromBase64String(xdata);
                }
                // Create directory if not exist
                if (!Directory.Exists(outputDirectory))
                {
                    // The output directory is created before the containment check runs, so it
                    // exists even when the save is then refused.
                    Directory.CreateDirectory(outputDirectory);
                }
                targetFn = System.IO.Path.Combine(outputDirectory, targetFileName);
                // Path.Combine returns targetFileName unchanged when it is rooted, and '..'
                // segments can also lead elsewhere. IsInsideDirectory refuses any resolved path
                // outside outputDirectory, returning code 1.
                if (!IsInsideDirectory(targetFn, outputDirectory))
                {
                    return 1;
                }
                // Existing files are never overwritten; 80 tells the caller to choose another
                // name.
                if (File.Exists(targetFn))
                {
                    return 80;
                }
                // The finally block closes the stream even when Write throws.
                FileStream fs = File.Create(targetFn);
                try
                {
                    fs.Write(myData, 0, myData.Length);
                    fs.Flush();
                }
                finally
                {
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            else
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Saves the attached file by file name.
        /// </summary>
        /// <param name="attachmentName">name of Attachment file.</param>
        /// <param name="targetFileName">target file name.</param>
        /// <param name="outputDirectory">output directory.</param>
        /// <returns>
        /// returns 0, if attachment is saved.
        /// returns 80, if file already exist.
        /// returns 1 if the attachment is not found.
        /// </returns>
        public int SaveAttachment(string attachmentName, string targetFileName, string outputDirectory)
        {
            // Matches on the file element's name attribute with CR and LF removed, compared
            // case-sensitively with attachmentName. The first match is saved and later files of
            // the same name are ignored; return codes are the same as the indexed overload.
            XmlNodeList nodeList = xmlDom.SelectNodes(@"//dxl:item[@name='$FILE']//dxl:file[@name]/dxl:filedata", nsManager);
            foreach (XmlNode fileNode in nodeList)
            {
                if (fileNode.ParentNode.Attributes["name"].Value.Replace("\r", "").Replace("\n", "") == attachmentName)
                {
                    if (fileNode != null)
                    {
                        byte[] myData = null;
                        string targetFn = string.Empty;
                        string xdata = fileNode.InnerText;
                        if (xdata.Length > 0)
                        {
                            myData = Convert.FromBase64String(xdata);
                        }
                        // Create directory if not exist
                        if (!Directory.Exists(outputDirectory))
                        {
                            Directory.CreateDirectory(outputDirectory);
                        }
                        targetFn = System.IO.Path.Combine(outputDirectory, targetFileName);
                        if (!IsInsideDirectory(targetFn, outputDirectory))
                        {
                            return 1;
                        }
                        if (File.Exists(targetFn))
                        {
                            return 80;
                        }
                        FileStream fs = File.Create(targetFn);
                        try
                        {
                            fs.Write(myData, 0, myData.Length);
                            fs.Flush();
                        }
                        finally
                        {
                            if (fs != null)
                            {
                                fs.Close();
                            }
                        }
                        return 0;
                    }
                }
            }
            return 1;
        }

        /// <summary>
        /// Example: directory 'out' under the current folder resolves to '&lt;cwd&gt;\out\'. A
        /// target '&lt;cwd&gt;\output\x' fails, because the appended separator prevents a prefix
        /// match on 'out', while '&lt;cwd&gt;\out\sub\x' passes. The comparison ignores case, and a
        /// null or empty directory means the current folder.
        /// </summary>
        private static bool IsInsideDirectory(string path, string directory)
        {
            string baseDir = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        private string GetMimeContent(string strName)
        {
            // Looks up the $FILE file whose name attribute equals strName and decodes its base64
            // data as ASCII, which turns each byte above 127 into '?'. Keeps the text from the
            // first <!DOCTYPE on, or all of it when there is none.
            XmlNode fileNode = xmlDom.SelectSingleNode(@"//dxl:item[@name='$FILE']//dxl:file[@name='" + strName + @"']/dxl:filedata", nsManager);

            byte[] myData = null;

            if (fileNode != null)
            {
                ASCIIEncoding ascii = new ASCIIEncoding();
                string xdata = string.Empty;
                xdata = fileNode.InnerText;
                if (xdata.Length > 0)
                {
                    myData = Convert.FromBase64String(xdata);
                    xdata = ascii.GetString(myData);
                    int nPos = xdata.IndexOf(@"<!DOCTYPE");
                    if (nPos >= 0)
                    {
                        xdata = xdata.Substring(nPos);
                    }
                }
                return xdata;
            }
            // The literal 'mime' comes back when no such file exists, which is the same text
            // GetBody tests for; an empty file returns an empty string.
            return "mime";
        }

        /// <summary>
        /// Gets the node XNode item from XML Tree for the given named node
        /// </summary>
        /// <param name="attrName">attrName . </param>
        /// <param name="itemNode">item node. </param>
        /// <returns>bool true/false. </returns>
        private bool GetItemNode(string attrName, out XmlNode itemNode, string preferred = null)
        {
            // Returns the first document-level item with the given name, except for Body, which
            // may have several MIME part items. For Body, the loop stops at the first raw part
            // whose header contains preferred, or, when no preference is given, at the first
            // text/plain part. If nothing stops it, itemNode is left at the last Body item. Any
            // exception yields false.
            itemNode = null;
            bool bRslt = false;
            try
            {
                // Only direct children of the root document element are searched; the dxl prefix
                // comes from nsManager.
                XmlNodeList nodeList = xmlDom.SelectNodes(@"/dxl:document/dxl:item[@name='" + attrName + @"']", nsManager);

                if ((0 == string.Compare(attrName, "Body", true)) && (nodeList.Count > 0))
                {
                    XmlNode otherNode = null;
                    for (int i = 0; i < nodeList.Count; i++)
                    {
                        itemNode = nodeList.Item(i);
                        object oRaw = GetRawObject(itemNode);
                        if (oRaw != null)
                        {
                            string oAttr = oRaw.ToString();
                            // A preferred match ends the search at once. A text/plain part ends it
                            // only when no preference was given; otherwise it is remembered in
                            // otherNode.
                            if (!string.IsNullOrEmpty(preferred) &&
                                (oAttr.IndexOf(preferred) >= 0))
                            {
                                break;
                            }
                            else if (oAttr.IndexOf("Content-Type: text/plain;") >= 0)
                            {
                                if (string.IsNullOrEmpty(preferred))
                                {
                                    break;
                                }
                                otherNode = itemNode;
                            }
                        }
                    }
                    if (itemNode == null)
                    {
                        itemNode = otherNode;
                    }
                }
                else if (nodeList.Count > 0)
                {
                    itemNode = nodeList.Item(0);
                }
                bRslt = (itemNode != null);
            }
            catch
            {
                bRslt = false;
            }
            return bRslt;
        }

        public bool HeaderRequired()
        {
            // Reads the form attribute of the first document element. The four report forms below,
            // compared ignoring case, are rendered without the From/To header block; every other
            // form, including a missing one, gets it.
            string form = string.Empty;
            XmlNodeList nodeList = xmlDom.GetElementsByTagName("document");
            if (nodeList.Count > 0)
            {
                XmlNode node = nodeList[0];
                if (node != null)
                {
                    if (node.Attributes["form"] != null)
                    {
                        form = node.Attributes["form"].Value;
                    }
                }
            }
            if ((0 == string.Compare(form, "Delivery Report", true)) ||
                (0 == string.Compare(form, "NonDelivery Report", true)) ||
                (0 == string.Compare(form, "Return Receipt", true)) ||
                (0 == string.Compare(form, "Trace Report", true)))
            {
                return false;
            }
            return true;
        }

        public string GetBodyAsText()
        {
            // Chooses the page by the document's form attribute. The four report forms get a small
            // table built from header properties and resource strings; anything else gets the full
            // GetBody rendering. Only the first intended recipient is shown.
            string file = string.Empty;
            string vstr = string.Empty;
            XmlNodeList nodeList = xmlDom.GetElementsByTagName("document");
            if (nodeList.Count > 0)
            {
                XmlNode node = nodeList[0];
                if (node != null)
                {
                    if (node.Attributes["form"] != null)
                    {
                        file = node.Attributes["form"].Value;
                    }
                }
            }
            string yr, dlvrd, at;
            string vstr1 = LNDParserResources.IDS_YOUR_MSG;
            yr = vstr1;
            dlvrd = LNDParserResources.IDS_DELIVERED;
            at = LNDParserResources.IDS_AT;
            // Delivery reports and return receipts list the subject, the first intended recipient
            // and DeliveryDate. The non-delivery report uses SendTime and adds Reason, and the
            // trace report adds RouteServer.
            if (0 == string.Compare(file, "Delivery Report", true))
            {
                string[] recipients = this.IntendedReceipient;
                string subject = this.Subject;
                string time = this.DeliveryDate;
                string vstr4 = LNDParserResources.IDS_DEL_CNF_RPT;
                vstr = ("<HTML><HEAD><H1><font color='558080'>" + vstr4 + "</font></H1></HEAD>");
                vstr = vstr + "<br/><Body><table><tr><td width=\"30%\"><font face=Arial color='558080'> " + yr + " </font></td><td width=\"70%\">" + subject;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + dlvrd + " </font></td><td width=\"70%\">" + recipients[0];
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + at + " </font></td><td width=\"70%\">" + time + "</td></tr></table></Body></HTML>";
            }
            else if (0 == string.Compare(file, "NonDelivery Report", true))
            {
                string subject = this.Subject;
                string[] recipients = this.IntendedReceipient;
                string dtime = this.SendTime;
                string reason = this.Reason;
                string vstr4 = LNDParserResources.IDS_DEL_FAIL_RPT;
                vstr = "<HTML><HEAD><H1><font color=red>" + vstr4 + "</font></H1></HEAD>";
                vstr = vstr + "<br/><Body><table><tr><td width=\"30%\"><font face=Arial color='660000'> " + yr + " </font></td><td width=\"70%\">" + subject;
                dlvrd = LNDParserResources.IDS_NOT_DELIVERED;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='660000'> " + dlvrd + " </font></td><td width=\"70%\">" + recipients[0];
                dlvrd = LNDParserResources.IDS_BECAUSE;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='660000'> " + dlvrd + " </font></td><td width=\"70%\">" + reason;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='660000'> " + at + " </font></td><td width=\"70%\">" + dtime + "</td></tr></table></Body></HTML>";
            }
            else if (0 == string.Compare(file, "Return Receipt", true))
            {
                string[] recipients = this.IntendedReceipient;
                string subject = this.Subject;
                string time = this.DeliveryDate;
                string vstr4 = LNDParserResources.IDS_RET_RECEIPT;
                vstr = ("<HTML><HEAD><H1><font color='558080'>" + vstr4 + "</font></H1></HEAD>");
                vstr = vstr + "<br/><Body><table><tr><td width=\"30%\"><font face=Arial color='558080'> " + yr + " </font></td><td width=\"70%\">" + subject;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + dlvrd + " </font></td><td width=\"70%\">" + recipients[0];
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + at + " </font></td><td width=\"70%\">" + time + "</td></tr></table></Body></HTML>";
            }
            else if (0 == string.Compare(file, "Trace Report", true))
            {
                string[] recipients = this.IntendedReceipient;
                string subject = this.Subject;
                string time = this.DeliveryDate;
                string route = this.RouteServer;
                string vstr4 = LNDParserResources.IDS_TRACE_PATH;
                vstr = ("<HTML><HEAD><H1><font color='558080'>" + vstr4 + "</font></H1></HEAD><BR><Body><BR><B><font face=Arial> Your Trace : <font></B>" + subject);
                vstr = vstr + "<BR><BR><B><font face=Arial> addressed to : <font></B>" + recipients[0] + "<BR><BR><B><font face=Arial> has reached : <font></B>" + recipients[0] +
                      "<BR><BR><B><font face=Arial> At : <font></B>" + time + "<BR><BR><B><font face=Arial> Trace Information : <font></B>" + route + "</Body></HTML>";
                vstr = ("<HTML><HEAD><H1><font color='558080'>" + vstr4 + "</font></H1></HEAD>");
                vstr = vstr + "<br/><Body><table><tr><td width=\"30%\"><font face=Arial color='558080'> " + yr + "</font></td><td width=\"70%\">" + subject;
                vstr4 = LNDParserResources.IDS_ADDRESSED_TO;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + vstr4 + " </font></td><td width=\"70%\">" + recipients[0];
                vstr4 = LNDParserResources.IDS_HAS_REACHED;
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + vstr4 + " </font></td><td width=\"70%\">" + recipients[0];
                vstr = vstr + "</td></tr><tr><td width=\"30%\"><font face=Arial color='558080'> " + at + " </font></td><td width=\"70%\">" + time;
                vstr4 = LNDParserResources.IDS_TRACE_INFO;
                vstr = vstr + "</td></tr><br/><tr><td width=\"30%\"><font face=Arial color='558080'> " + vstr4 + " </font></td><td width=\"70%\">" + route + "</td></tr></table></Body></HTML>";
            }
            else
            {
                // Ordinary mail goes through GetBody, which assembles the body from all Body
                // items.
                vstr = this.GetBody();
            }
            return vstr;

        }

        /// <summary>
        /// Retrieves body of message.
        /// </summary>
        /// <returns>
        /// Returns message body as HTML.
        /// </returns>
        private string GetBody()
        {
            // Builds the body HTML from every Body item into three accumulators: mimeHtml for HTML
            // parts and rich text, attachmentString for plain-text parts, and tempString for other
            // raw text and custom bodies. bQp stays set once any part declares quoted-printable,
            // and bMultiPart records that a multipart header was seen. Exceptions anywhere in the
            // walk are swallowed, keeping whatever was collected before them.
            string retString = string.Empty;
            string tempString = string.Empty;
            XmlNode itemNode;
            string attachmentString = "";
            string mimeHtml = "";
            bool bQp = false;
            bool bMultiPart = false;
            string attrName = "Body";
            try
            {
                // attrName is always Body here, so the first branch runs whenever at least one
                // Body item exists; with none, the result is empty.
                XmlNodeList nodeList = xmlDom.SelectNodes(@"/dxl:document/dxl:item[@name='" + attrName + @"']", nsManager);
                if ((0 == string.Compare(attrName, "Body", true)) && (nodeList.Count > 0))
                {
                    for (int j = 0; j < nodeList.Count; j++)
                    {
                        itemNode = nodeList.Item(j);
                        // Raw items each hold one MIME part, whose header text GetRawObject
                        // decodes; non-raw items are rich text.
                        if (IsRaw(itemNode))
                        {
                            object oRaw = GetRawObject(itemNode);
                            if (oRaw != null)
                            {
                                string tstr = oRaw.ToString();

                                // Parts marked as attachments are skipped; attachments are listed
                                // from the $FILE items instead.
                                if (tstr.IndexOf("Content-Disposition: attachment;", StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    continue;
                                }
                                else if ((tstr.IndexOf("Content-Type: multipart/alternative;", StringComparison.OrdinalIgnoreCase) >= 0) ||
                                    (tstr.IndexOf("Content-Type: multipart/related;", StringComparison.OrdinalIgnoreCase) >= 0) ||
                                    (tstr.IndexOf("Content-Type: multipart/mixed;", StringComparison.OrdinalIgnoreCase) >= 0))
                                {
                                    // The boundary is read from the header. In the quoted form,
                                    // 'boundary="b1"' moves endIndex past the 10-character prefix
                                    // and reads up to the next quote, giving 'b1'. Otherwise it
                                    // reads up to the next CRLF.
                                    bMultiPart = true;
                                    int startIndex = -1;
                                    int endIndex = tstr.IndexOf("boundary=\"", StringComparison.OrdinalIgnoreCase);
                                    if (endIndex == -1)
                                    {
                                        endIndex = tstr.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase);
                                        startIndex = tstr.IndexOf("\r\n", endIndex);
                                    }
                                    else
                                    {
                                        endIndex += 10;
                                        startIndex = tstr.IndexOf("\"", endIndex);
                                    }
                                    int nDiff = startIndex - endIndex;
                                    string strBoundary = tstr.Substring(endIndex, nDiff);

                                    // Every remaining Body item is consumed here as a child of
                                    // this multipart part, so the outer loop ends after it. Items
                                    // whose header contains the closing delimiter (boundary
                                    // followed by --) are passed over. An item without a decodable
                                    // raw object keeps the previous part's header in tstr.
                                    while (j + 1 < nodeList.Count)
                                    {
                                        itemNode = nodeList.Item(++j);
                                        if (IsRaw(itemNode))
                                        {
                                            oRaw = GetRawObject(itemNode);
                                            if (oRaw != null)
                                            {
                                                tstr = oRaw.ToString();
                                            }
                                        }
                                        if (tstr.IndexOf(strBoundary + "--") < 0)
                                        {
                                            if (!bQp)
                                            {
                                                // Once any part declares quoted-printable, bQp stays
                                                // true, and later HTML and charset handling decodes
                                                // =XX sequences.
                                                bQp = (tstr.IndexOf("Content-Transfer-Encoding: quoted-printable", StringComparison.OrdinalIgnoreCase) >= 0);
                                            }
                                            if (tstr.IndexOf("Content-Type: text/plain;", StringComparison.OrdinalIgnoreCase) >= 0)
                                            {
                                                // The part's base64 payload is decoded as UTF-8. The
                                                // loop below then peels nested headers for as long
                                                // as the decoded text still declares text/plain.
                                                string tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(itemNode.InnerText));
                                                int nPos;
                                                while (tmpStr.IndexOf("Content-Type: text/plain;", StringComparison.OrdinalIgnoreCase) >= 0)
                                                {
                                                    // Charsets are tested in order: utf-8, quoted utf-8,
                                                    // quoted and bare iso-8859-1, quoted and bare
                                                    // us-ascii, then WINDOWS-1252. Only a utf-8 or
                                                    // iso-8859-1 match triggers quoted-printable
                                                    // decoding. If no charset is recognized, the loop
                                                    // ends; charset keeps the token that matched, for
                                                    // the fallback below.
                                                    string charset = "charset=utf-8";
                                                    int nPosTmp = tmpStr.IndexOf("charset=utf-8", StringComparison.OrdinalIgnoreCase);
                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=\"utf-8\"";
                                                        nPosTmp = tmpStr.IndexOf("charset=\"utf-8\"", StringComparison.OrdinalIgnoreCase);
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=\"iso-8859-1\"";
                                                        nPosTmp = tmpStr.IndexOf("charset=\"iso-8859-1\"", StringComparison.OrdinalIgnoreCase);
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=iso-8859-1";
                                                        nPosTmp = tmpStr.IndexOf("charset=iso-8859-1", StringComparison.OrdinalIgnoreCase);
                                                    }
                                                    if (nPosTmp != -1)
                                                    {
                                                        if (bQp)
                                                        {
                                                            tmpStr = DecodeQuotedPrintables(tmpStr);
                                                        }
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=\"us-ascii\"";
                                                        nPosTmp = tmpStr.IndexOf("charset=\"us-ascii\"", StringComparison.OrdinalIgnoreCase);
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=us-ascii";
                                                        nPosTmp = tmpStr.IndexOf("charset=us-ascii", StringComparison.OrdinalIgnoreCase);
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "WINDOWS-1252";
                                                        nPosTmp = tmpStr.IndexOf("WINDOWS-1252", StringComparison.OrdinalIgnoreCase);
                                                    }

                                                    if (nPosTmp < 0)
                                                    {
                                                        break;
                                                    }
                                                    // The text after the first blank line is tried as
                                                    // base64; on success it replaces tmpStr and the loop
                                                    // checks for another nested header. On failure, the
                                                    // text after the charset token is tried instead. If
                                                    // that also fails, tmpStr is still shortened, so
                                                    // each pass makes progress.
                                                    nPos = tmpStr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase);
                                                    string strTmp = tmpStr.Substring(nPos + 4);
                                                    try
                                                    {
                                                        strTmp = Encoding.UTF8.GetString(Convert.FromBase64String(strTmp));
                                                        tmpStr = strTmp;
                                                    }
                                                    catch (Exception e1)
                                                    {
                                                        string tstr1 = e1.Message;
                                                        tmpStr = tmpStr.Substring(nPosTmp + charset.Length);
                                                        try
                                                        {
                                                            tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(tmpStr));
                                                        }
                                                        catch (Exception e2)
                                                        {
                                                            string tstr2 = e2.Message;
                                                        }
                                                    }
                                                }
                                                // After peeling, any remaining header is cut at the
                                                // blank line and soft breaks are removed before a
                                                // last base64 attempt. Then =20 line ends and CRLF
                                                // become <br>, and the text is appended to the
                                                // plain-text result.
                                                nPos = tmpStr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase);
                                                if (nPos >= 0)
                                                {
                                                    tmpStr = tmpStr.Substring(nPos + 4);
                                                    tmpStr = tmpStr.Replace("=\r\n", "");
                                                    try
                                                    {
                                                        tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(tmpStr));
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                tmpStr = tmpStr.Replace("=\r\n", "");
                                                tmpStr = tmpStr.Replace("=20\r\n", "<br>");
                                                tmpStr = tmpStr.Replace("\r\n", "<br>");
                                                attachmentString += tmpStr;
                                            }
                                            // Image parts: the two tables are parallel, so a
                                            // header match at index m picks extns[m] as the
                                            // default file extension.
                                            string[] jpegTypes = { "Content-Type: image/jpeg;", "Content-Type: image/gif;", "Content-Type: image/bmp", "Content-Type: image/png", "Content-Type: image/tiff" };
                                            string[] extns = { "jpeg", "gif", "bmp", "png", "tiff" };
                                            for (int m = 0; m < jpegTypes.Length; m++)
                                            {
                                                if (tstr.IndexOf(jpegTypes[m], StringComparison.OrdinalIgnoreCase) >= 0)
                                                {
                                                    byte[] xdata = null;
                                                    foreach (XmlNode hnde in itemNode.ChildNodes)
                                                    {
                                                        if (hnde.Name == "rawitemdata")
                                                        {
                                                            xdata = Convert.FromBase64String(hnde.InnerText);
                                                        }
                                                    }
                                                    if (xdata != null)
                                                    {
                                                        // The raw bytes are read as text with the system
                                                        // default code page only to find the name="..." and
                                                        // size=...; values. The image is taken to be the
                                                        // last size bytes of the raw data: with 5000 raw
                                                        // bytes and size=3200, bytes 1800 to 4999 are
                                                        // re-encoded as base64.
                                                        string desStr = System.Text.Encoding.Default.GetString(xdata);
                                                        int nStart = desStr.IndexOf("name=\"", StringComparison.OrdinalIgnoreCase);
                                                        if (nStart != -1)
                                                        {
                                                            int nEnd = desStr.IndexOf("\"", nStart + 6);
                                                            if (nEnd != -1)
                                                            {
                                                                string name = desStr.Substring(nStart + 6, nEnd - (nStart + 6));
                                                                nStart = desStr.IndexOf("size=", StringComparison.OrdinalIgnoreCase);
                                                                if (nStart != -1)
                                                                {
                                                                    nEnd = desStr.IndexOf(";", nStart + 5);
                                                                    if (nEnd != -1)
                                                                    {
                                                                        string length = desStr.Substring(nStart + 5, nEnd - (nStart + 5));
                                                                        if (length.Length > 0)
                                                                        {
                                                                            int snStart = xdata.Length - Convert.ToInt32(length);
                                                                            string xData = "";
                                                                            // When size exceeds the raw data, the bytes come
                                                                            // instead from the filedata of the only file element
                                                                            // with that name. With zero or several such files,
                                                                            // xData stays empty and the slice below throws,
                                                                            // which skips the image.
                                                                            if (snStart < 0)
                                                                            {
                                                                                XmlNodeList xNs = xmlDom.SelectNodes("//dxl:file[@name=\"" + name + "\"]/dxl:filedata", nsManager);
                                                                                if ((xNs != null) && (xNs.Count == 1))
                                                                                {
                                                                                    xData = xNs[0].InnerText;
                                                                                }
                                                                            }
                                                                            try
                                                                            {
                                                                                if (xData.Length == 0)
                                                                                {
                                                                                    xData = Convert.ToBase64String(xdata, snStart, Convert.ToInt32(length));
                                                                                }
                                                                                // The exporter derives its XML log path from
                                                                                // _filename. The file extension comes from the image
                                                                                // name when it has one, e.g. 'logo.PNG' gives 'PNG';
                                                                                // otherwise it comes from the content-type table.
                                                                                NotesBitmapTransForm tmp = new NotesBitmapTransForm(_filename);
                                                                                string extn = extns[m];
                                                                                if (name.Length > 0)
                                                                                {

                                                                                    string fileExtn = System.IO.Path.GetExtension(name);
                                                                                    if (fileExtn.Length > 0)
                                                                                    {
                                                                                        if (fileExtn.IndexOf('.') == 0)
                                                                                        {
                                                                                            fileExtn = fileExtn.Substring(1);
                                                                                        }
                                                                                        extn = fileExtn;
                                                                                    }
                                                                                }
                                                                                // A reference such as "cid:logo.png@id" in
                                                                                // tempString, from its opening quote through its
                                                                                // closing quote, is replaced by the quoted path of
                                                                                // the exported file.
                                                                                string imgPath = tmp.ExportBitmap(xData, extn);
                                                                                string cidstr = "\"cid:" + name + "@";
                                                                                nStart = tempString.IndexOf(cidstr);
                                                                                if (nStart >= 0)
                                                                                {
                                                                                    nEnd = tempString.IndexOf("\"", nStart + 4);
                                                                                    if (nEnd >= 0)
                                                                                    {
                                                                                        xData = tempString.Substring(nStart, nEnd - (nStart - 1));
                                                                                        tempString = tempString.Replace(xData, "\"" + imgPath + "\"");
                                                                                    }
                                                                                }
                                                                            }
                                                                            catch
                                                                            {
                                                                            }
                                                                        }
                                                                    }

                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (!bQp)
                                            {
                                                bQp = (tstr.IndexOf("Content-Transfer-Encoding: quoted-printable", StringComparison.OrdinalIgnoreCase) >= 0);
                                            }
                                            // HTML parts get a similar peeling loop. An iso-8859-1
                                            // part is first quoted-printable decoded when bQp is
                                            // set. Then a charset among utf-8, quoted utf-8,
                                            // windows-1252, any ISO-8859 and quoted us-ascii lets
                                            // the body after the blank line be base64-decoded, and
                                            // the loop continues.
                                            if (tstr.IndexOf("Content-Type: text/html;", StringComparison.OrdinalIgnoreCase) >= 0)
                                            {
                                                string tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(itemNode.InnerText));
                                                int nPos;
                                                while (tmpStr.IndexOf("Content-Type: text/html;", StringComparison.OrdinalIgnoreCase) >= 0)
                                                {
                                                    string charset = "charset=utf-8";
                                                    int nPosTmp = tmpStr.IndexOf("charset=\"iso-8859-1\"", StringComparison.OrdinalIgnoreCase);
                                                    if (nPosTmp != -1)
                                                    {
                                                        if (bQp)
                                                        {
                                                            tmpStr = DecodeQuotedPrintables(tmpStr);
                                                        }
                                                    }
                                                    nPosTmp = tmpStr.IndexOf("charset=utf-8", StringComparison.OrdinalIgnoreCase);
                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=\"utf-8\"";
                                                        nPosTmp = tmpStr.IndexOf(charset, StringComparison.OrdinalIgnoreCase);
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        nPosTmp = tmpStr.IndexOf("windows-1252", StringComparison.OrdinalIgnoreCase);
                                                        if (nPosTmp != -1)
                                                        {
                                                            charset = "windows-1252";
                                                        }
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        nPosTmp = tmpStr.IndexOf("ISO-8859", StringComparison.OrdinalIgnoreCase);
                                                        if (nPosTmp != -1)
                                                        {
                                                            charset = "ISO-8859";
                                                            nPosTmp = tmpStr.IndexOf("ISO-8859", StringComparison.OrdinalIgnoreCase);
                                                        }
                                                    }

                                                    if (nPosTmp == -1)
                                                    {
                                                        charset = "charset=\"us-ascii\"";
                                                        int nSize = charset.Length;
                                                        nPosTmp = tmpStr.IndexOf(charset, StringComparison.OrdinalIgnoreCase);
                                                    }
                                                    if (nPosTmp >= 0)
                                                    {
                                                        nPos = tmpStr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase);
                                                        string strTmp = tmpStr.Substring(nPos + 4);
                                                        try
                                                        {
                                                            strTmp = Encoding.UTF8.GetString(Convert.FromBase64String(strTmp));
                                                            tmpStr = strTmp;
                                                            continue;
                                                        }
                                                        catch (Exception e1)
                                                        {
                                                            tmpStr = tmpStr.Substring(nPosTmp + charset.Length);
                                                            tmpStr = tmpStr.Replace("=20", "");
                                                            try
                                                            {
                                                                tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(tmpStr));
                                                            }
                                                            catch
                                                            {
                                                            }
                                                            string tstr1 = e1.Message;
                                                            continue;
                                                        }
                                                    }

                                                    // With no recognized charset, the text after the
                                                    // blank line of the part header is taken as a file
                                                    // name. 'mime', 'mime.htm' or 'mime.html' (any case)
                                                    // loads that $FILE content into mimeHtml. Either way
                                                    // the loop stops.
                                                    string mimeName = tstr.Substring(tstr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase) + 4);
                                                    if ((0 == string.Compare("mime", mimeName, true)) ||
                                                        (0 == string.Compare("mime.htm", mimeName, true)) ||
                                                        (0 == string.Compare("mime.html", mimeName, true)))
                                                    {
                                                        mimeHtml = GetMimeContent(mimeName);
                                                        break;
                                                    }
                                                    break;
                                                }
                                                // The remaining text is cut at the first blank line,
                                                // soft breaks are removed and a base64 decode is
                                                // attempted. The position of the fixed HTML 4.0
                                                // Transitional doctype is found before
                                                // quoted-printable decoding.
                                                nPos = tmpStr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase);
                                                if (nPos >= 0)
                                                {
                                                    tmpStr = tmpStr.Substring(nPos + 4);
                                                    tmpStr = tmpStr.Replace("=\r\n", "");
                                                    try
                                                    {
                                                        tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(tmpStr));
                                                    }
                                                    catch
                                                    {
                                                    }
                                                }
                                                int nbPos = tmpStr.IndexOf("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Transitional//EN\">", 0, StringComparison.OrdinalIgnoreCase);
                                                if (bQp)
                                                {
                                                    tmpStr = DecodeQuotedPrintables(tmpStr);
                                                }
                                                // Text from that doctype on replaces mimeHtml.
                                                // Without it, the decoded text is used only when no
                                                // HTML was collected yet, so an earlier mime file
                                                // keeps priority.
                                                if (nbPos >= 0)
                                                {
                                                    mimeHtml = tmpStr.Substring(nbPos);
                                                }
                                                else if (mimeHtml.Length == 0)
                                                {
                                                    mimeHtml = tmpStr;
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A single, non-multipart raw part; the quoted-printable flag
                                    // is updated from its header before the type is checked.
                                    if (!bQp)
                                    {
                                        bQp = (tstr.IndexOf("Content-Transfer-Encoding: quoted-printable", StringComparison.OrdinalIgnoreCase) >= 0);
                                    }
                                    if (tstr.IndexOf("Content-Type: text/plain;", StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        string tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(itemNode.InnerText));
                                        while (tmpStr.IndexOf("Content-Type: text/plain;", StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            // Plain-text charsets are tested in order: utf-8,
                                            // quoted utf-8, quoted us-ascii, bare us-ascii, then
                                            // gb2312. The bare us-ascii step runs whenever nothing
                                            // earlier matched; it also removes soft breaks and
                                            // turns =0D=0A into <br>. A gb2312 match switches
                                            // encName for every later decode.
                                            string charset = "charset=utf-8";
                                            int nPosTmp = tmpStr.IndexOf("charset=utf-8", StringComparison.OrdinalIgnoreCase);
                                            if (nPosTmp == -1)
                                            {
                                                charset = "charset=\"utf-8\"";
                                                nPosTmp = tmpStr.IndexOf("charset=\"utf-8\"", StringComparison.OrdinalIgnoreCase);
                                            }

                                            if (nPosTmp == -1)
                                            {
                                                charset = "charset=\"us-ascii\"";
                                                nPosTmp = tmpStr.IndexOf("charset=\"us-ascii\"", StringComparison.OrdinalIgnoreCase);
                                            }

                                            if (nPosTmp == -1)
                                            {
                                                charset = "charset=us-ascii";
                                                nPosTmp = tmpStr.IndexOf("charset=us-ascii", StringComparison.OrdinalIgnoreCase);
                                                tmpStr = tmpStr.Replace("=\r\n", "");
                                                tmpStr = tmpStr.Replace("=0D=0A", "<br>");
                                            }
                                            if (nPosTmp == -1)
                                            {
                                                charset = "charset=gb2312";
                                                nPosTmp = tmpStr.IndexOf(charset, StringComparison.OrdinalIgnoreCase);
                                                if (nPosTmp >= 0)
                                                {
                                                    encName = "gb2312";
                                                }
                                            }
                                            // The text after the blank line of the part header is
                                            // either a mime file name, whose content replaces
                                            // tmpStr before the loop tests again, or the base64
                                            // payload.
                                            string mimeName = tstr.Substring(tstr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase) + 4);
                                            if ((0 == string.Compare("mime", mimeName, true)) ||
                                                (0 == string.Compare("mime.htm", mimeName, true)) ||
                                                (0 == string.Compare("mime.html", mimeName, true)))
                                            {
                                                tmpStr = GetMimeContent(mimeName);
                                                continue;
                                            }
                                            if (nPosTmp < 0)
                                            {
                                                break;
                                            }
                                            // The payload is decoded with encName, which is utf-8
                                            // unless a GB2312 part switched it. On failure, the
                                            // text after the charset token is decoded as UTF-8
                                            // base64, or kept as it is when that fails too.
                                            string strTmp = mimeName;
                                            try
                                            {
                                                Encoding encd = Encoding.UTF8;
                                                if (encName.Length > 0)
                                                {
                                                    encd = Encoding.GetEncoding(encName);
                                                }
                                                strTmp = encd.GetString(Convert.FromBase64String(strTmp));
                                                tmpStr = strTmp;
                                            }
                                            catch
                                            {
                                                tmpStr = tmpStr.Substring(nPosTmp + charset.Length);
                                                try
                                                {
                                                    tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(tmpStr));
                                                }
                                                catch
                                                {
                                                }
                                            }
                                        }
                                        // Turns the plain text into HTML. Soft breaks become <br>
                                        // only when a triple line break occurs; =20 line ends and
                                        // every CRLF or LF become <br>; spaces become &nbsp; so
                                        // runs of spaces keep their width.
                                        int nPos = tmpStr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase);
                                        if (tmpStr.IndexOf("\r\n\r\n\r\n", StringComparison.OrdinalIgnoreCase) >= 0)
                                        {
                                            tmpStr = tmpStr.Replace("=\r\n", "<br>");
                                        }
                                        tmpStr = tmpStr.Replace("=20\r\n", "<br>");
                                        tmpStr = tmpStr.Replace("\r\n", "<br>");
                                        tmpStr = tmpStr.Replace("\n", "<br>");
                                        tmpStr = tmpStr.Replace(" ", "&nbsp;");
                                        attachmentString += tmpStr;
                                    }
                                    else if (tstr.IndexOf("Content-Type: text/html;", StringComparison.OrdinalIgnoreCase) >= 0)
                                    {
                                        // A text/html part whose header names a mime file has that
                                        // file's content appended to tempString, and the walk
                                        // moves on to the next item.
                                        string mimeName = tstr.Substring(tstr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase) + 4);
                                        if ((0 == string.Compare("mime", mimeName, true)) ||
                                            (0 == string.Compare("mime.htm", mimeName, true)) ||
                                            (0 == string.Compare("mime.html", mimeName, true)))
                                        {
                                            string mStr = GetMimeContent(mimeName);
                                            tempString += mStr;
                                            continue;
                                        }
                                        // Otherwise the payload is decoded and cut at the blank
                                        // line, keeping the four line-break characters, and soft
                                        // breaks are removed before the result is appended to
                                        // mimeHtml.
                                        string tmpStr = Encoding.UTF8.GetString(Convert.FromBase64String(itemNode.InnerText));
                                        int nPos = tmpStr.IndexOf("\r\n\r\n", StringComparison.OrdinalIgnoreCase);
                                        if (nPos >= 0)
                                        {
                                            tmpStr = tmpStr.Substring(nPos);
                                            tmpStr = tmpStr.Replace("=\r\n", "");
                                        }
                                        mimeHtml += tmpStr;
                                    }
                                    else
                                    {
                                        // Any other raw part replaces tempString with its header
                                        // text.
                                        tempString = tstr;
                                    }
                                }
                            }
                            else
                            {
                                // Items with undecoded types contribute the text between
                                // --CUSTOMBODY (any case) and the next --> of the whole document,
                                // with CRLF turned into <br>.
                                string strXml = itemNode.OwnerDocument.InnerXml;
                                int nPos = strXml.IndexOf("--CUSTOMBODY", StringComparison.OrdinalIgnoreCase);
                                if (nPos != -1)
                                {
                                    nPos += "--CUSTOMBODY".Length;
                                }
                                if (nPos != -1)
                                {
                                    int ntPos = strXml.IndexOf("-->", nPos);
                                    if (ntPos > nPos)
                                    {
                                        tempString += strXml.Substring(nPos, ntPos - nPos);
                                    }
                                }
                                tempString = tempString.Replace("\r\n", "<br>");
                            }
                        }
                        else
                        {
                            // Rich-text items are transformed and appended, so several rich-text
                            // Body items are rendered one after another.
                            mimeHtml += RichTextToHtml(itemNode);
                        }
                    }
                }
                else
                {
                    itemNode = nodeList.Item(0);
                }
            }
            catch (Exception e)
            {
                string tstr = e.Message;
            }
            // Collected HTML takes priority over collected plain text.
            if (mimeHtml.Length > 0)
            {
                retString = mimeHtml;
                if (bMultiPart)
                {
                    // When the whole HTML result is just a mime file name, that file is loaded
                    // instead. With quoted-printable parts, '??' pairs are removed; GetMimeContent
                    // decodes as ASCII, which turns each byte above 127 into '?'.
                    if ((0 == string.Compare("mime", mimeHtml, true)) ||
                        (0 == string.Compare("mime.htm", mimeHtml, true)) ||
                        (0 == string.Compare("mime.html", mimeHtml, true)))
                    {
                        retString = GetMimeContent(mimeHtml);
                        if (bQp)
                        {
                            retString = retString.Replace("??", "");
                        }
                    }
                }
            }
            else if (attachmentString.Length > 0)
            {
                retString = attachmentString;
            }
            // Final cleanup of leftover quoted-printable codes: =20 and =09 line ends become <br>,
            // a trailing =0D is cut, and =3D becomes '='. Example: 'a=3Db=0D' becomes 'a=b'.
            retString = retString.Replace("=20\r\n", "<br>");
            retString = retString.Replace("=09\r\n", "<br>");
            if (retString.Length >= 3 && retString.LastIndexOf("=0D") == (retString.Length - 3))
            {
                retString = retString.Substring(0, retString.Length - 3);
            }
            retString = retString.Replace("=3D", "=");
            return retString;
        }

        /// <summary>
        /// Decodes =XX sequences written with upper-case hex digits. Each regex match is a run such
        /// as '=C3=A9'. Every pair in it is parsed, and all copies of that code in the whole input
        /// are replaced by the character with that number, or, with toHtmlFormat, by &amp;#xXX; for
        /// values above 127. Each byte becomes one character. Afterwards soft breaks are dropped
        /// and every underscore becomes a space.
        /// </summary>
        static string DecodeQuotedPrintables(string input, bool toHtmlFormat = false)
        {
            var regex = new System.Text.RegularExpressions.Regex(@"(\=[0-9A-F][0-9A-F])+", System.Text.RegularExpressions.RegexOptions.Multiline);
            var matches = regex.Matches(input);
            foreach (var match in matches)
            {
                var qPdecoded = match.ToString().Split('=');
                foreach (var item in qPdecoded)
                {
                    int val;
                    if (!string.IsNullOrEmpty(item) && item.Length == 2 && int.TryParse(item, System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out val))
                    {
                        var key = "=" + item;
                        string sName;
                        // Example: =E9 gives &#xE9; with toHtmlFormat and the single character
                        // U+00E9 without it; =3D gives '=' in both modes.
                        if (toHtmlFormat && val > 127)
                        {
                            sName = string.Format("&#x{0:X};", val);
                        }
                        else
                        {
                            sName = Convert.ToChar(val).ToString();
                        }
                        input = input.Replace(key, sName);
                    }
                }
            }
            input = input.Replace("=\r\n", "");
            input = input.Replace("_", " ");
            return input;
        }

        /// <summary>
        /// List version of the GB2312 decode, used for recipient items. It sets encName, decodes
        /// the base64 data as GB2312, keeps the text after the last NUL and drops characters with
        /// code 20 or below. For SendTo, CopyTo and BlindCopyTo, it keeps only the text before the
        /// first 'TO:', 'CC:' or 'BCC:' label, matched in upper case. Always returns true, with a
        /// single-entry list that stays empty when decoding fails.
        /// </summary>
        private bool ProcessGB2312(string attrName, string data, out string[] itemTextList)
        {
            encName = "gb2312";
            itemTextList = new string[1] { "" };
            Encoding enc = Encoding.GetEncoding(encName);
            try
            {
                byte[] bytes = Convert.FromBase64String(data);
                string result = enc.GetString(bytes);
                int pos = result.LastIndexOf('\0');
                result = result.Substring(pos + 1);
                string res = "";
                foreach (char ch in result)
                {
                    if (ch > 20)
                    {
                        res += ch.ToString();
                    }
                }
                result = res;
                pos = -1;
                string result1 = result.ToUpper();
                if (attrName == "SendTo")
                {
                    pos = result1.IndexOf("TO:");
                }

                if (attrName == "CopyTo")
                {
                    pos = result1.IndexOf("CC:");
                }

                if (attrName == "BlindCopyTo")
                {
                    pos = result1.IndexOf("BCC:");
                }
                if (pos != -1)
                {
                    result = result.Substring(0, pos);
                }
                itemTextList[0] = result;
            }
            catch { }
            return true;
        }

        /// <summary>
        /// Retrieves the string list associated with the specified item.
        /// </summary>
        /// <param name="attrName">attrName . </param>
        /// <param name="itemTextList">item text list. </param>
        /// <returns>bool true/false. </returns>
        private bool GetItemTextList(string attrName, out string[] itemTextList)
        {
            // Returns the values of a named item as a list; a missing item gives false and null. A
            // raw item yields one entry: GB2312 text goes through ProcessGB2312, other decoded
            // text is returned whole, and an undecodable type leaves one empty entry with a true
            // result. A plain item yields one entry per textlist/text child, or its first text
            // child. Any other children are decoded as base64, but the result is then false.
            itemTextList = null;

            XmlNode itemNode;

            bool bRslt = GetItemNode(attrName, out itemNode);
            if (bRslt)
            {
                itemTextList = new string[1] { "" };

                if (IsRaw(itemNode))
                {
                    if (encName == "gb2312")
                    {
                        ProcessGB2312(attrName, itemNode.InnerText, out itemTextList);
                    }
                    else
                    {
                        object oRaw = GetRawObject(itemNode);
                        if (oRaw != null)
                        {
                            string tstr = oRaw.ToString();
                            if (tstr.IndexOf("gb2312") >= 0)
                            {
                                ProcessGB2312(attrName, itemNode.InnerText, out itemTextList);
                            }
                            else
                            {
                                itemTextList = new string[1] { tstr };
                            }
                            bRslt = true;
                        }
                    }
                }
                else
                {
                    XmlNodeList textListNode = itemNode.SelectNodes(@"dxl:textlist/dxl:text", nsManager);
                    XmlNodeList textNode = itemNode.SelectNodes(@"dxl:text", nsManager);

                    // A textlist takes priority over a single text child.
                    if ((textListNode != null) && (textListNode.Count > 0))
                    {
                        itemTextList = new string[textListNode.Count];

                        int i = 0;
                        foreach (XmlNode tNode in textListNode)
                        {
                            itemTextList[i++] = tNode.InnerText;
                        }

                        bRslt = true;
                    }

                    else if ((textNode != null) && (textNode.Count > 0))
                    {
                        itemTextList = new string[1];

                        XmlNode tNode = textNode[0];
                        itemTextList[0] = tNode.InnerText;

                        bRslt = true;
                    }
                    else
                    {
                        if (itemNode.ChildNodes.Count > 0)
                        {
                            itemTextList = new string[itemNode.ChildNodes.Count];
                            int i = 0;
                            foreach (XmlNode chNode in itemNode.ChildNodes)
                            {
                                // Example: for SendTo, decoded text 'To: a, b' becomes ' a, b'.
                                // Without a matching label, pos stays -1, Substring throws and the
                                // decoded text is kept; text that is not base64 is kept as it is.
                                string tstr = chNode.InnerText;
                                try
                                {
                                    tstr = Encoding.UTF8.GetString(Convert.FromBase64String(tstr));
                                    int pos = -1;
                                    int posSize = 3;
                                    if (attrName == "SendTo")
                                    {
                                        pos = tstr.IndexOf("TO:", StringComparison.OrdinalIgnoreCase);
                                    }
                                    else if (attrName == "CopyTo")
                                    {
                                        pos = tstr.IndexOf("CC:", StringComparison.OrdinalIgnoreCase);
                                    }
                                    else if (attrName == "BlindCopyTo")
                                    {
                                        pos = tstr.IndexOf("BCC:", StringComparison.OrdinalIgnoreCase);
                                        posSize = 4;
                                    }
                                    if (pos != -1)
                                    {
                                        pos += posSize;
                                    }
                                    tstr = tstr.Substring(pos);
                                }
                                catch
                                {
                                }
                                itemTextList[i] = tstr;
                                i++;
                            }
                        }
                        bRslt = false;
                    }
                }
            }
            return bRslt;
        }

        /// <summary>
        /// Checks if the specified node is simple node ("textlist" | "text") or rawitemdata
        /// </summary>
        /// <param name="itemNode">itemNode</param>
        /// <returns>bool true/false</returns>
        private static bool IsRaw(XmlNode itemNode)
        {
            // An item counts as raw when its first child, compared ignoring case, is rawitemdata;
            // null and childless items are not raw.
            return (itemNode != null) &&
                itemNode.ChildNodes.Count > 0 &&
                (0 == string.Compare(itemNode.ChildNodes[0].Name, "rawitemdata", true));
        }

        /// <summary>
        /// Retrieves a string based on the value of a rawitemdata child node of a specified item node.
        /// Only text item types are decoded; other types return null.
        /// </summary>
        /// <param name="itemNode">Xml item node</param>
        /// <returns>decoded string or null</returns>
        private static object GetRawObject(XmlNode itemNode)
        {
            // Decodes only the type codes 502, 19 and 1, using the system default code page; every
            // other type returns null, which callers treat as an unknown part. For codes other
            // than 1, the text from the last NUL on is kept with the NULs removed, so any prefix
            // ending in NUL disappears.
            if (IsRaw(itemNode))
            {
                XmlNode rawChild = itemNode.FirstChild;

                // type comes from the rawitemdata element's type attribute and the element text is
                // base64, so a missing attribute or bad data throws to the caller.
                string type = rawChild.Attributes["type"].InnerText;
                byte[] bytes = Convert.FromBase64String(rawChild.InnerText);

                if (type == "502" || type == "19" || type == "1")
                {
                    string result = System.Text.Encoding.Default.GetString(bytes);
                    if (result != null && result.Length > 0 &&
                        type != "1")
                    {
                        // Substring from the last NUL keeps that NUL, which the following Replace
                        // removes along with any others: 'hdr\0text' gives 'text'.
                        if (result.LastIndexOf('\0') >= 0)
                        {
                            result = result.Substring(result.LastIndexOf('\0'));
                        }
                        result = result.Replace("\0", "");
                    }
                    if (type == "1")
                    {
                        // Type 1 data starts after the second LF and is rebuilt as HTML text:
                        // printable ASCII is copied, CR and LF each become <br>, and other
                        // characters are dropped.
                        int pos = result.IndexOf('\n', result.IndexOf('\n') + 1);
                        result = result.Substring(pos);
                        string res = "";
                        string imageProperty = string.Empty;
                        string trailKilled = string.Empty;
                        string imgData = string.Empty;
                        foreach (char ch in result)
                        {
                            // imgData is a six-character sliding window. When it reads GIF89a, the
                            // last 8 output characters are removed, and characters are swallowed
                            // until a window of NUL, NUL, ';' closes the run; copying then
                            // resumes.
                            imgData += ch.ToString();
                            if (imgData.Length == 6 && imageProperty.Length == 0)
                            {
                                if (imgData == "GIF89a")
                                {
                                    if (imageProperty.Length == 0)
                                    {
                                        imageProperty = imgData.Substring(0, 5);
                                        res = res.Substring(0, res.Length - 8);
                                    }
                                }
                                else
                                {
                                    imgData = imgData.Substring(1);
                                }
                            }

                            if (imageProperty.Length == 0)
                            {
                                if (ch >= ' ' && ch <= '~')
                                {
                                    res += ch.ToString();
                                }
                                else if (ch == '\r' || ch == '\n')
                                {
                                    res += "<br>";
                                }
                            }
                            else
                            {
                                imageProperty += ch.ToString();
                                if (trailKilled.Length < 3)
                                {
                                    trailKilled += ch.ToString();
                                }
                                if (trailKilled.Length == 3)
                                {
                                    if (trailKilled[2] == ';')
                                    {
                                        if ((trailKilled[0] == 0) && (trailKilled[1] == 0) && (trailKilled[2] == ';'))
                                        {
                                            imageProperty = string.Empty;
                                            trailKilled = string.Empty;
                                            imgData = string.Empty;
                                        }
                                        else
                                        {
                                            trailKilled = trailKilled.Substring(1);
                                        }
                                    }
                                    else
                                        trailKilled = trailKilled.Substring(1);
                                }
                            }
                        }
                        result = res;
                        // Two fixed marker sequences are removed when their first part occurs
                        // after position 0 and their second part follows it; the second sequence
                        // is replaced by a single <br>.
                        pos = result.IndexOf("Z888<br>8");
                        if (pos > 0)
                        {
                            pos = result.IndexOf("Zd,\\>", pos);
                            if (pos > 0)
                            {
                                result = result.Replace("Z888<br>8", "");
                                result = result.Replace(@"Zd,\>", "");
                            }
                        }
                        pos = result.IndexOf("(<@Z@ZZ");
                        if (pos > 0)
                        {
                            pos = result.IndexOf("Zp@<br>dZ<br>p@<br><br>Z<br><br>{", pos);
                            if (pos > 0)
                            {
                                result = result.Replace("(<@Z@ZZ", "");
                                result = result.Replace("Zp@<br>dZ<br>p@<br><br>Z<br><br>{", "<br>");
                            }
                        }
                    }
                    return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the string in the corresponding Xml node data
        /// </summary>
        /// <param name="name">attribute name</param>
        /// <param name="data">value of the attribute is returned here</param>  
        /// <returns>true/false</returns>
        private bool GetText(string name, out string data)
        {
            // Reads the text of the first element with the given name under any noteinfo element,
            // or returns false with an empty string. name is spliced into the XPath, so it must be
            // a plain element name.
            bool rslt = false;
            data = string.Empty;
            XmlNodeList nodeList = xmlDom.SelectNodes(@"//dxl:noteinfo/dxl:" + name, nsManager);
            if (nodeList.Count != 0)
            {
                data = nodeList[0].InnerText;
                rslt = true;
            }
            return rslt;
        }

        /// <summary>
        /// Returns the contents of the specified item  
        /// </summary>
        /// <param name="attrName">attribute Name</param> 
        /// <param name="itemString">Item string is returned here</param> 
        /// <returns>true/false</returns>
        private bool GetItemText(string attrName, out string itemString)
        {
            
            // Gets the text of a single-value header item. blCharset ends false only when UTF-8
            // base64 encoded words were found and decoded. In every other case, the final text of
            // a raw item is also tried as base64 and decoded as UTF-8 when that succeeds.
            bool blCharset = true;
            itemString = string.Empty;
            XmlNode itemNode;
            bool bRslt = GetItemNode(attrName, out itemNode);
            if (bRslt)
            {
                // After a GB2312 switch, Subject starts from the item's inner text instead of the
                // decoded header; the final base64 step below still applies to it.
                if (0 == string.Compare(attrName, "Subject", true) && (encName != "utf-8"))
                {
                    itemString = itemNode.InnerText;
                }
                else if (IsRaw(itemNode))
                {
                    object oRaw = GetRawObject(itemNode);
                    if (oRaw != null)
                    {
                        itemString = oRaw.ToString();
                        if(itemString.IndexOf("gb2312",StringComparison.Ordinal)>=0)
                        {
                            // A header naming gb2312 switches encName and also returns the item's
                            // inner text.
                            encName="gb2312";
                            itemString = itemNode.InnerText;
                        }
                        else
                        {
                            // Encoded words are tried as UTF-8 base64 first. Only when none exist
                            // are ISO-8859-1 quoted-printable words decoded, and their payloads
                            // then replace the header text.
                            blCharset = !MultipartExtract(ref itemString, "=?UTF-8?B?", decodeBase64: true, decodeQuotedPrintables: false);
                            if (blCharset)
                                MultipartExtract(ref itemString, "=?ISO-8859-1?Q?", decodeBase64: false, decodeQuotedPrintables: true);
                        }
                    }
                }
                else
                {
                    itemString = itemNode.InnerText;
                }
            }
            if (blCharset && itemNode != null)
            {
                if (IsRaw(itemNode))
                {
                    itemString = TryDecodeBase64(itemString);
                }
            }

            return bRslt;
        }

        /// <summary>
        /// Replaces itemString with the concatenated payloads of all encoded words that begin with
        /// section and end at the next '?='. Text before, between and after the words is discarded,
        /// and each payload is decoded on its own. Example: 'x =?UTF-8?B?&lt;p1&gt;?=
        /// =?UTF-8?B?&lt;p2&gt;?=' becomes decode(p1)+decode(p2). Returns false and leaves
        /// itemString unchanged when no word is found; a word without '?=' runs to the end.
        /// </summary>
        static bool MultipartExtract(ref string itemString, string section, bool decodeBase64 = false, bool decodeQuotedPrintables = false)
        {
            bool bFirstTime = false;
            if (!string.IsNullOrEmpty(section) && itemString != null)
            { 
                for (string remainingString = itemString.TrimStart(); !String.IsNullOrEmpty(remainingString);)
                {
                    string postString = string.Empty;
                    int pos = remainingString.IndexOf(section, StringComparison.OrdinalIgnoreCase);
                    if (pos >= 0)
                    {
                        remainingString = remainingString.Substring(pos + section.Length);
                        pos = remainingString.IndexOf("?=", StringComparison.OrdinalIgnoreCase);
                        if (pos >= 0)
                        {
                            postString = remainingString.Substring(pos).TrimStart();
                            remainingString = remainingString.Substring(0, pos);
                        }

                        if (decodeQuotedPrintables)
                        {
                            remainingString = DecodeQuotedPrintables(remainingString);
                        }
                        if (decodeBase64)
                        {
                            remainingString = TryDecodeBase64(remainingString);
                        }

                        if (bFirstTime)
                        {
                            itemString = itemString + remainingString;
                        }
                        else
                        {
                            itemString = remainingString;
                            bFirstTime = true;
                        }
                    }
                    remainingString = postString;
                }
            }
            return bFirstTime;
        }

        /// <summary>
        /// Returns the UTF-8 text of a valid base64 string. When FromBase64String throws, the input
        /// comes back unchanged, and this includes null input.
        /// </summary>
        private static string TryDecodeBase64(string itemString)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(itemString);
                itemString = UTF8Encoding.UTF8.GetString(bytes);
            }
            catch (Exception)
            {
            }
            return itemString;

        }

        /// <summary>
        /// Gets the ByteArray node XNode item from XML Tree for the given named node
        /// </summary>
        /// <param name="fileNodes">fileNode. </param>
        /// <returns>bool true/false. </returns>
        private bool GetFileNodes(out XmlNodeList fileNodes)
        {
            // Selects every file element anywhere in the document, not only those under $FILE
            // items; returns true only when at least one exists.
            fileNodes = null;
            bool bRslt = false;
            try
            {
                fileNodes = xmlDom.SelectNodes(@"//dxl:file", nsManager);
                bRslt = ((fileNodes != null) && (fileNodes.Count > 0));
            }
            catch
            {
                bRslt = false;
            }
            return bRslt;
        }

        /// <summary>
        /// Returns file list for the given email message.
        /// </summary>
        private List<string> GetAttachedFileNames()
        {
            // Builds the attachment names shown to the user. Each file element, except those named
            // 'mime' or with hosttype 'stream', adds one entry in document order. Its name is
            // replaced by the displayname of an attachmentref with the same name, the last match
            // winning, and CR and LF are removed. Both attributes are read directly, so every file
            // element must carry name and hosttype.
            List<string> fileList = new List<string>();
            XmlNodeList fileNodes;
            
            if (_bValidDXL && GetFileNodes(out fileNodes))
            {
                /* Add file names to file name list */
                foreach (XmlNode fNode in fileNodes)
                {
                        string fileName = fNode.Attributes["name"].Value;
                        string fileType = fNode.Attributes["hosttype"].Value ;
                        if ((0 != string.Compare(fileName, "mime", true)) &&
                            (0 != string.Compare(fileType, "stream", true)))
                        {
                            string vstr = fNode.Attributes["name"].Value;
                            XmlNodeList vnodeList = xmlDom.SelectNodes(@"//dxl:attachmentref[@name]", nsManager);
                            if ((vnodeList != null) && (vnodeList.Count > 0))
                            {
                                foreach (XmlNode vnode in vnodeList)
                                {
                                    if ((vnode.Attributes["name"].Value == vstr) && (vnode.Attributes["displayname"].Value.Length > 0))
                                    {
                                        vstr = vnode.Attributes["displayname"].Value;
                                    }
                                }
                            }
                            vstr = vstr.Replace("\n", "");
                            vstr = vstr.Replace("\r", "");
                            fileList.Add(vstr);
                        }
                }
            }
            return fileList;
        }

        /// <summary>
        /// Returns files node
        /// </summary>
        /// <returns></returns>
        public XmlNodeList GetAttachments()
        {
            // Returns all file elements: an empty list when there are none, or null when the query
            // throws.
            XmlNodeList fileNode;
            GetFileNodes(out fileNode);
            return fileNode;
        }

        /// <summary>
        /// Returns Raw Data of RichText.
        /// </summary>
        private string RichTextToHtml(XmlNode richTextNode)
        {
            // Loads the richtext XSLT stored in the resources and compiles it on every call;
            // output is a tab-indented fragment. Any exception, including one raised by the
            // stylesheet, returns an empty string.
            try
            {
                XmlReader xsltXMLReader = new XmlTextReader(new StringReader((string)LNDParserResources.ResourceManager.GetObject("richtext")));
                XslCompiledTransform vTrans = new XslCompiledTransform();
                vTrans.Load(xsltXMLReader);
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings xmlSettings = new XmlWriterSettings();
                xmlSettings.Indent = true;
                xmlSettings.IndentChars = "\t";
                xmlSettings.ConformanceLevel = ConformanceLevel.Fragment;
                XmlWriter xw = XmlWriter.Create(sb, xmlSettings);
                // Before the transform, break elements inside runs are replaced in xmlDom itself,
                // and the change stays for later calls. InnerXml parses &lt;br/&gt; into the text
                // '<br/>', which the writer escapes again; the output methods HtmlDecode the body,
                // turning it into a real tag. The pattern is the markup of the first break in the
                // first such run, searched from index 1, plus the plain '<break />' form.
                XmlNodeList nodeList = richTextNode.OwnerDocument.SelectNodes(@"//dxl:run[dxl:break]", nsManager);
                if (nodeList.Count != 0)
                {
                    int nPos = nodeList[0].InnerXml.IndexOf("<break", 1);
                    int endPos = nodeList[0].InnerXml.IndexOf("/>", nPos) + 2;
                    string newline = nodeList[0].InnerXml.Substring(nPos, endPos - nPos);
                    foreach (XmlNode vNode in nodeList)
                    {
                        vNode.InnerXml = vNode.InnerXml.Replace(newline, "&lt;br/&gt;");
                        vNode.InnerXml = vNode.InnerXml.Replace("<break />", "&lt;br/&gt;");
                    }
                }
                IXPathNavigable xdocNav = richTextNode;
                // Create an xsl argument list
                XsltArgumentList args = new XsltArgumentList();
                // The exporter, bound to _filename, is registered under the
                // urn:NotesBitmapTransform namespace, so stylesheet extension calls in that
                // namespace reach its public methods such as ExportBitmap.
                NotesBitmapTransForm xmlTransForm = new NotesBitmapTransForm(_filename);
                // Add extension object  
                args.AddExtensionObject("urn:NotesBitmapTransform", xmlTransForm);
                vTrans.Transform(xdocNav, args, xw);
                return sb.ToString();
            }
            catch (Exception e)
            {
                string tstr = e.Message;
            }
            return "";
        }

        /// <summary>
        /// Exports images from the mail
        /// </summary>
        public void ExportImages()
        {
            // Writes each picture element's first-child base64 data to imageN.gif, numbered from
            // 1, plus one _L_imageN.gif file per newline-separated line of that data. The names
            // are relative, so the files land in the process's current directory; an existing
            // imageN.gif is deleted first.
            XmlNodeList pNodes = xmlDom.GetElementsByTagName("picture");
            int nCount = 1;
            foreach (XmlNode pNode in pNodes)
            {
                string base64String = pNode.FirstChild.InnerText;
                string imgFileName = "image" + nCount.ToString() + ".gif";
                if (File.Exists(imgFileName))
                    File.Delete(imgFileName);
                string name = UTF8Encoding.UTF8.GetString(Convert.FromBase64String(base64String));
                int nPos = name.ToLower().IndexOf("http");
                if (nPos != -1)
                {
                    name = name.Substring(nPos);
                    name = name.Substring(0, name.IndexOf('\0'));
                }
                int loop = 1;
                foreach (string sTr in base64String.Split('\n'))
                {
                    File.WriteAllBytes("_" + loop.ToString() + "_" + imgFileName, Convert.FromBase64String(sTr));
                    loop++;
                }
                File.WriteAllBytes(imgFileName, Convert.FromBase64String(base64String));
                nCount++;
            }
        }


        /// <summary>
        /// Process DXL file.
        /// </summary>
        /// <param name="sDxlPath">string. </param>
        /// <returns>int. </returns>
        public int ProcessDXL(string sDxlPath)
        {
            // Same as Open(sDxlPath): validates, strips the DTD in place, loads, and returns
            // Open's codes.
            return Open(sDxlPath);
        }

        /// <summary>
        /// Returns Subject.
        /// </summary>
        /// <returns></returns>
        public string GetSubject()
        {
            return this.Subject;
        }

        /// <summary>
        /// Returns From.
        /// </summary>
        /// <returns></returns>
        public string GetFrom()
        {
            return this.From;
        }

        /// <summary>
        /// Returns Send Time..
        /// </summary>
        /// <returns></returns>
        public string GetSentTime()
        {
            return this.SendTime;
        }

        /// <summary>
        /// Removes entries that are empty or only whitespace, keeping order, and returns how many
        /// remain. Example: { "a", " ", "b" } becomes { "a", "b" } and returns 2. When nothing is
        /// removed, the same array object is kept.
        /// </summary>
        private int ValidateArrayData(ref string[] data)
        {
            int cnt = 0;
            if (data != null)
            {
                foreach (string vstr in data)
                {
                    if (vstr.Trim().Length > 0)
                    {
                        cnt++;
                    }
                }

                if (cnt != data.Length)
                {
                    string[] temp = data;
                    data = new string[cnt];
                    int i = 0;
                    foreach (string vstr in temp)
                    {
                        if (vstr.Trim().Length > 0)
                        {
                            data[i++] = vstr;
                        }
                    }
                }
            }
            return cnt;
        }
        /// <summary>
        /// Returns Cc List.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetCC(out int count)
        {
            // count is the length of the cached array that the second read then returns.
            count = this.Cc.Length;
            return this.Cc;
        }

        /// <summary>
        /// Returns To List.
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public string[] GetTo(out int count)
        {
            count = this.To.Length;
            return this.To;
        }

        /// <summary>
        /// Gets Attachment names.
        /// </summary>
        /// <param name="count">count</param>
        /// <returns></returns>
        public string[] GetAttachmentNames(out int count)
        {
            count = this.AttachmentNames.Length;
            return this.AttachmentNames;
        }

        /// <summary>
        /// Returns Html file path.
        /// </summary>
        /// <returns></returns>
        public string GetBodyFilePath()
        {
            // Writes the body page next to the DXL file with its extension changed to HTML,
            // replacing any earlier file, and returns the path. Three fixed preamble bytes are
            // written first through a BinaryWriter; a StreamWriter in append mode then adds the
            // text after them. The page holds header, a <p>, the HTML-decoded body and the footer,
            // with no From/To block or attachment table.
            string fileName = System.IO.Path.ChangeExtension(_filename, "HTML");
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            BinaryWriter bw = new BinaryWriter(new FileStream(fileName, FileMode.CreateNew));
            byte[] chrPreamble = new byte[3] { 0xEF, 0xBB, 0xBF };
            bw.Write(chrPreamble);
            bw.Flush();
            bw.Close();
            string str = "";
            if (_bValidDXL)
            {
                str = GetBodyAsText();
            }
            else
            {
                string vstr2 = LNDParserResources.IDS_ERR_CANNOT_RENDER;
                string vstr = LNDParserResources.IDS_ERROR;
                // For an invalid document, the page holds only the error caption and the message
                // from the resources.
                str = "<HTML><HEAD><H1><font color='#ff0000'>" + vstr + "</font><font color='#000000'>" + vstr2 + "</font></H1></HEAD></HTML>";
            }
            StreamWriter sw = new StreamWriter(fileName, true);
            sw.WriteLine(header);
            sw.WriteLine("<p>");
            sw.WriteLine(System.Web.HttpUtility.HtmlDecode(str));
            sw.WriteLine(footer);
            sw.Flush();
            sw.Close();
            return fileName;
        }

        /// <summary>
        /// Returns true for making header.
        /// </summary>
        /// <returns></returns>
        public bool MakeHeader()
        {
            // Same answer as HeaderRequired: false for the report forms.
            return HeaderRequired();
        }

        /// <summary>
        /// Gets the attachment.
        /// </summary>
        /// <param name="attachmentname">attachmentname. </param>
        /// <param name="targetfilename">targetfilename. </param>
        /// <param name="outputDirectory">outputDirectory. </param>
        /// <returns>int. </returns>
        public int GetAttachment(string attachmentname, int nAttachmentIndex, string targetfilename, string outputDirectory)
        {
            // Index-based save; the index follows the order of $FILE filedata elements.
            return SaveAttachment(attachmentname, nAttachmentIndex, targetfilename, outputDirectory);
        }

        /// <summary>
        /// Gets the attachment.
        /// </summary>
        /// <param name="attachmentname">attachmentname. </param>
        /// <param name="targetfilename">targetfilename. </param>
        /// <param name="outputDirectory">outputDirectory. </param>
        /// <returns>int. </returns>
        public int GetAttachment(string attachmentname, string targetfilename, string outputDirectory)
        {
            return SaveAttachment(attachmentname, targetfilename, outputDirectory);
        }

        /// <summary>
        /// Function to convert .dxl to .html file.
        /// </summary>
        /// <param name="htmlTargetPath"></param>
        /// <returns>0 on success, 1 on failure</returns>
        public int GenerateHTML(string htmlTargetPath)
        {
            // Any exception from OutputToFile, such as an unwritable path, becomes 1.
            try
            {
                OutputToFile(htmlTargetPath);
            }
            catch { return 1; }
            return 0;
        }

        /// <summary>
        /// Writes the full rendering to fileName, replacing any existing file. The path is recorded
        /// in _htmlFileName before anything else, so OutputToStream can place attachments relative
        /// to it. The preamble bytes go first through a separate writer, and the appending
        /// StreamWriter then adds the page.
        /// </summary>
        public void OutputToFile(string fileName)
        {
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }
            _htmlFileName = fileName;

            BinaryWriter bw = new BinaryWriter(new FileStream(fileName, FileMode.CreateNew));
            byte[] chrPreamble = new byte[3] { 0xEF, 0xBB, 0xBF };
            bw.Write(chrPreamble);
            bw.Flush();
            bw.Close();

            TextWriter wrt = new StreamWriter(fileName, true);

            if (_bValidDXL)
            {
                OutputToStream(wrt);
            }
            else
            {
                string vstr2 = LNDParserResources.IDS_ERR_CANNOT_RENDER;
                string vstr = LNDParserResources.IDS_ERROR;
                string rendMsg = "<HTML><HEAD><H1><font color='#ff0000'>" + vstr +
                                 "</font><font color='#000000'>" + vstr2 + "</font></H1></HEAD></HTML>";
                wrt.WriteLine(System.Web.HttpUtility.HtmlDecode(rendMsg));
            }
            wrt.Flush();
            wrt.Close();
        }

        /// <summary>
        /// For mail forms, writes in order: header, the optional base element, header1, the summary
        /// block, a Show/Hide Details toggle and the hidden details table. Then come the
        /// HTML-decoded body, a table linking each saved attachment when there are any, and the
        /// footer.
        /// </summary>
        private void OutputToStream(TextWriter wrt)
        {
            string bodyString = "";
            if (this.HeaderRequired())
            {
                // The English fallbacks stay in place if reading a resource string throws.
                string from = "From";
                string toStr = "To";
                string ccStr = "Cc";
                string vis = "Show Details";
                string vish="Hide Details";

                try
                {
                    from = LNDParserResources.IDS_FROM;
                    toStr = LNDParserResources.IDS_TO1;
                    string sent = LNDParserResources.IDS_SENT_TIME;
                    ccStr = LNDParserResources.IDS_CC;
                    string subj = LNDParserResources.IDS_SUBJECT;
                    vis = LNDParserResources.IDS_SHOW_DETAILS;
                    vish = LNDParserResources.IDS_HIDE_DETAILS;
                }
                catch
                {
                }
                bodyString = this.GetBodyAsText();
                string tostring = string.Empty;
                // Recipients are joined with ';' and the trailing separator is removed: { "A", "B"
                // } gives 'A;B'.
                if (this.To != null)
                {
                    foreach (string ts in this.To)
                    {
                        tostring += ts;
                        tostring += ";";
                    }
                }
                string ccstring = string.Empty;
                if (this.Cc != null)
                {
                    foreach (string ts in this.Cc)
                    {
                        ccstring += ts;
                        ccstring += ";";
                    }
                    if (ccstring.Length > 0)
                    {
                        ccstring = ccstring.Substring(0, ccstring.Length - 1);
                    }
                }
                if (tostring.Length > 0)
                {
                    tostring = tostring.Substring(0, tostring.Length - 1);
                }
                string ccrecipients = string.Empty;
                if (ccstring.Length > 0)
                {
                    // This fragment is concatenated into the format string of the next
                    // string.Format, so braces in recipient names are doubled to be read as
                    // literal braces rather than format items.
                    ccrecipients = string.Format("<div><font face=\"arial\" size=\"2\" color=\"#9C9CB0\">{0}</font>  <font face=\"arial\" size=\"2\" color=\"#000000\">{1}</font></div>", ccStr, ccstring);
                    ccrecipients = ccrecipients.Replace("{", "{{");
                    ccrecipients = ccrecipients.Replace("}", "}}");
                }

                // The subject, sender and To list are HTML-encoded; SendTime is inserted as it is,
                // in a right-floated div.
                string bigDiv = string.Format("<div><font face=\"arial\" size=\"3\"><b>{0}</b></font><p/><div style=\"float:left;width:100%;\"><div style=\"float:left;width:expression(this.parentNode.clientWidth-150)\"><div id=\"div1\" style=\"float:left;width:300px;\"><font face=\"arial\" size=\"2\" color=\"#E06B1D\"><b>{1}</b></font></div><div id=\"div2\" style=\"float:left;width:20px;\"><font face=\"arial\" size=\"2\" color=\"#9C9CB0\">{2}</font></div><div id=\"childDiv\" style=\"float:left;white-space:nowrap;overflow:hidden;width:expression(this.parentNode.clientWidth-(document.getElementById('div1').clientWidth + document.getElementById('div2').clientWidth));\"><font face=\"arial\" size=\"2\" color=\"#000000\">{3}</font></div></div><div style=\"width:150px;float:right;text-align:right;\"><font face=\"arial\" size=\"2\" color=\"#000000\">{4}</font></div></div>" + ccrecipients + "</div>", System.Web.HttpUtility.HtmlEncode(Subject), System.Web.HttpUtility.HtmlEncode(From), toStr, System.Web.HttpUtility.HtmlEncode(tostring), this.SendTime);

                // Both links call showhide. Show reveals the header_info table and swaps the
                // links; Hide sets its display to none and swaps them back. The Hide cell starts
                // hidden.
                string vis_divd = "<table width=\"100%\" border=\"0\"><tr><td align=\"right\" id=\"show_details\"> <A href=\"javascript:showhide('header_info', 'show_details', 'hide_details', '')\"><font face=\"arial\" size=\"2\" color=\"#0000FF\">" + vis + "</font></A></td>"+"<td align=\"right\" id=\"hide_details\" style=\"display:none\"> <A id=\"show_details\"href=\"javascript:showhide('header_info', 'hide_details', 'show_details', 'none')\"><font face=\"arial\" size=\"2\" color=\"#0000FF\">" + vish + "</font></A></td></tr></table>";
                wrt.WriteLine(header);
                // The base element must sit inside the head, so it is written between header,
                // which leaves the head open, and header1, which closes it.
                if (_baseHref.Length > 0)
                {
                    string vstr1 = string.Format("<base href=\"{0}\" />", _baseHref);
                    wrt.WriteLine(vstr1);
                }
                wrt.WriteLine(header1);
                wrt.WriteLine(bigDiv);
                wrt.WriteLine(vis_divd);
                wrt.WriteLine("<table id=\"header_info\" style=\"display:none\" border=\"0\" width=\"100%\"><tr valign=top>");
                wrt.WriteLine("<td width=\"10%\">");
                wrt.WriteLine("<font face=\"arial\" size=\"2\" color=\"#9C9CB0\">" + from + "</font></td><td width=\"90%\"><font face=\"arial\" size=\"2\">" + System.Web.HttpUtility.HtmlEncode(From));
                wrt.WriteLine("</font></td></tr>");
                // The details table uses the IDS_TO2 label, while the summary block above used
                // IDS_TO1.
                toStr = LNDParserResources.IDS_TO2;
                wrt.WriteLine("<tr valign=top><td width=\"10%\">");
                wrt.WriteLine("<font face=\"arial\" size=\"2\" color=\"#9C9CB0\">" + toStr + "</font></td><td width=\"90%\"><font face=\"arial\" size=\"2\">" + System.Web.HttpUtility.HtmlEncode(tostring));
                wrt.WriteLine("</font></td></tr>");
                if (ccstring.Length > 0)
                {
                    wrt.WriteLine("<tr valign=top><td width=\"10%\">");
                    wrt.WriteLine("<font face=\"arial\" size=\"2\" color=\"#9C9CB0\">" + ccStr + "</font></td><td width=\"90%\"><font face=\"arial\" size=\"2\" color=\"#9C9CB0\">" + System.Web.HttpUtility.HtmlEncode(ccstring));

                    wrt.WriteLine("</font></td></tr>");
                }
                wrt.WriteLine("</table>");
                wrt.WriteLine("<hr/>");
            }
            // The body is HTML-decoded once more, which also turns the escaped breaks produced by
            // RichTextToHtml back into tags.
            wrt.WriteLine(System.Web.HttpUtility.HtmlDecode(bodyString));
            if (this.AttachmentNames.Length != 0)
            {
                wrt.WriteLine("<hr/>");
                string atchmnts = LNDParserResources.IDS_ATTACHMENTS;
                string attTable = "<table class=\"sample\" width=\"60%\"><caption><b>" + atchmnts + "</b></caption>";
                wrt.WriteLine(attTable);
                int j = 0;
                string imanFilePath = "";
                // Without a base address, attachments go into iman\<DXL file name without
                // extension> beside the HTML file and are opened through Launch. With one, they go
                // directly beside the HTML file and are linked by name.
                if (_baseHref.Length == 0)
                {
                    imanFilePath = Path.Combine(Path.GetDirectoryName(_htmlFileName), "iman");
                    imanFilePath = Path.Combine(imanFilePath, Path.GetFileNameWithoutExtension(_filename));
                }
                else
                {
                    imanFilePath = Path.GetDirectoryName(_htmlFileName);
                }
                foreach (string aNames in this.AttachmentNames)
                {
                    wrt.WriteLine("<tr><td border=\"1\">");
                    string extn = "";
                    try
                    {
                        extn = Path.GetExtension(aNames);
                    }
                    catch
                    {
                        int nPos = aNames.LastIndexOf('.');
                        extn = aNames.Substring(nPos);
                    }
                    // The icon lookup uses the extension with its dot, as Path.GetExtension
                    // returns it. The catch falls back to the text from the last '.' when the name
                    // contains characters that are invalid in a path.
                    string expIconFilePath = GetFileTypeAndIcon(extn);

                    // The attachment path is absolute, so SaveAttachment's Path.Combine keeps it
                    // and IsInsideDirectory checks it against imanFilePath. While the name is
                    // taken, '_' and a random number from 1 to 999 are appended before the
                    // extension, so 'a.pdf' may become 'a_417.pdf'.
                    string tFile = System.IO.Path.Combine(imanFilePath, Path.GetFileName(aNames));

                    while (File.Exists(tFile))
                    {
                        Random itr = new Random();
                        int sitr = itr.Next(1, 1000);
                        string dirPath = Path.GetDirectoryName(tFile);
                        tFile = Path.GetFileNameWithoutExtension(tFile);
                        tFile = tFile + "_" + sitr.ToString() + Path.GetExtension(aNames);
                        tFile = Path.Combine(dirPath, tFile);
                    }
                    // Quote characters are removed because the path is embedded in a single-quoted
                    // JavaScript argument and a double-quoted attribute.
                    tFile = tFile.Replace("'", "");
                    tFile = tFile.Replace("\"", "");
                    // j counts displayed names and is passed as the filedata index; when the save
                    // fails, the row is written without an icon or link.
                    if (SaveAttachment(aNames, j, tFile, imanFilePath) == 0)
                    {
                        if (expIconFilePath.Length > 0)
                        {
                            if (_baseHref.Length == 0)
                            {
                                wrt.WriteLine("<img src=\"file:///" + expIconFilePath + "\" ></img>");
                            }
                            else
                            {
                                wrt.WriteLine("<img src=\"" + Path.GetFileName( expIconFilePath) + "\" ></img>");
                            }
                        }
                        tFile = tFile.Replace("\\", "/");
                        tFile = "file://" + tFile;
                        if (_baseHref.Length == 0)
                        {
                            wrt.WriteLine("<font face=\"arial\" size=\"2\"><a href=\"#\" onclick=\"javascript:Launch('" + tFile + "')\">" + aNames + "</a></font>");
                        }
                        else
                        {
                            wrt.WriteLine("<font face=\"arial\" size=\"2\"><a href=\"" + Path.GetFileName(tFile) + "\">" + aNames + "</a></font>");
                        }
                    }
                    wrt.WriteLine("</td></tr>");
                    j++;
                }
                wrt.WriteLine("</table>");
            }
            wrt.WriteLine(footer);        
        }

        /// <summary>
        /// The GetFileTypeAndIcon function takes the extension and returns the path of corresponding icon
        /// </summary>
        /// <parameter>extension - Attachment extension</parameter>
        /// <returns>
        /// Returns the path of attachment icon
        /// </returns>
        public string GetFileTypeAndIcon(string extn)
        {
            
            // Finds an icon for an extension in HKEY_CLASSES_ROOT. The key named like the
            // extension (dot included, any case) gives a program ID as its default value. That
            // ID's DefaultIcon value, or else the DefaultIcon of the version named by its CurVer
            // key, gives the icon source for ExtractIconFromFile. Without an icon, the embedded
            // UnknownFile.bmp resource is saved as Unknown.png in the temp folder. On an
            // exception, whatever path was found so far is returned, possibly empty.
            string vFilePath = string.Empty;
            try
            {
                Microsoft.Win32.RegistryKey vKey = Microsoft.Win32.Registry.ClassesRoot;
                string[] subKeys = vKey.GetSubKeyNames();
                foreach (string subKey in subKeys)
                {
                    if ((!string.IsNullOrEmpty(subKey)) && ( string.Compare(subKey, extn, true) == 0) && subKey.IndexOf(".") == 0)
                    {
                        Microsoft.Win32.RegistryKey zKey = vKey.OpenSubKey(subKey);
                        if (zKey != null)
                        {
                            object zObject = zKey.GetValue("");
                            if (zObject != null)
                            {
                                string zzKey = zObject.ToString() + "\\DefaultIcon";
                                Microsoft.Win32.RegistryKey yKey = vKey.OpenSubKey(zzKey);
                                if (yKey != null)
                                {
                                    object yObject = yKey.GetValue("");
                                    if (yObject != null)
                                    {
                                        // Quotes are removed so a value like '"prog.exe",1' parses
                                        // as a file name and an index.
                                        string myObject = yObject.ToString().Replace("\"", "");
                                        vFilePath = ExtractIconFromFile(myObject, extn);
                                    }
                                    yKey.Close();
                                }
                                else
                                {
                                    Microsoft.Win32.RegistryKey xKey = vKey.OpenSubKey(zObject.ToString() + "\\CurVer");
                                    if (xKey != null)
                                    {
                                        string zCurObject = xKey.GetValue("").ToString();
                                        if (zCurObject.Length > 0)
                                        {
                                            zzKey = zCurObject + "\\DefaultIcon";
                                            yKey = vKey.OpenSubKey(zzKey);
                                            if (yKey != null)
                                            {
                                                object yObject = yKey.GetValue("");
                                                if (yObject != null)
                                                {
                                                    string myObject = yObject.ToString().Replace("\"", "");
                                                    vFilePath = ExtractIconFromFile(myObject, extn);
                                                }
                                                yKey.Close();
                                            }
                                        }
                                    }
                                }
                                zKey.Close();
                            }
                        }
                    }
                }
                vKey.Close();
                if (vFilePath.Length == 0)
                {
                    IntPtr ptr = Marshal.GetHINSTANCE(System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0]);
                    Bitmap bmp = new Bitmap(typeof(Dxl), "UnknownFile.bmp");
                    vFilePath = Path.Combine(Path.GetTempPath(), "Unknown.png");
                    bmp.Save(vFilePath);
                }
            }
            catch
            {
            }
            return vFilePath;
        }

        /// <summary>
        /// Splits the DefaultIcon value into file and index, asks shell32 for that icon, and saves
        /// it as &lt;extension without dot&gt;.png in the temp folder, or beside the HTML file when
        /// a base address is set; '.pdf' gives 'pdf.png'. A zero handle or any failure, such as a
        /// non-numeric index, returns an empty string.
        /// </summary>
        public string ExtractIconFromFile(string fileAndParam, string extn)
        {
            string vFilePath = string.Empty;
            try
            {
                EmbeddedIconInfo info = GetEmbeddedIconInfo(fileAndParam);
                IntPtr ptr = ExtractIcon(0, info.FileName, info.IconIndex);
                if (ptr.ToInt32() == 0)
                {
                    return "";
                }
                Icon ico = Icon.FromHandle(ptr);
                if (ico != null)
                {
                    string addFilePath = "";
                    if (_baseHref.Length == 0)
                    {
                        addFilePath = Path.GetTempPath();
                    }
                    else
                    {
                        addFilePath = Path.GetDirectoryName(_htmlFileName);
                    }
                    vFilePath = Path.Combine(addFilePath, extn.Substring(1) + ".png");
                    ico.ToBitmap().Save(vFilePath);
                }
            }
            catch
            {
            }
            return vFilePath;
        }
 
        

        /// <summary>
        /// Splits 'file,index' at the first comma when that comma is at position 2 or later:
        /// 'prog.exe,3' gives prog.exe and 3. With no such comma, FileName stays null and IconIndex
        /// 0. A non-numeric index throws FormatException to the caller.
        /// </summary>
        protected static EmbeddedIconInfo GetEmbeddedIconInfo(string fileAndParam)
        {
            EmbeddedIconInfo nullInfo;
            nullInfo.FileName = null;
            nullInfo.IconIndex = 0;

            if (string.IsNullOrEmpty(fileAndParam))
            {
                return nullInfo;
            }

            EmbeddedIconInfo embeddedIcon = nullInfo;

            /* Look for the icon index after the comma. */
            string tmpFileName = string.Empty;
            string tmpIconIndex = string.Empty;
            int nPos = fileAndParam.IndexOf(",");
            if (nPos > 1)
            {
                embeddedIcon.FileName = fileAndParam.Substring(0, nPos);
                embeddedIcon.IconIndex = Convert.ToInt32(fileAndParam.Substring(nPos + 1));
            }
            return embeddedIcon;
        }

        /// <summary>
        /// This is a structure that retrieves the name of the file that contains the icon and the index of the icon.
        /// </summary>
        public struct EmbeddedIconInfo
        {
            /// <summary>
            /// FileName is the icon source path, and IconIndex is the value passed to ExtractIcon.
            /// </summary>
            public string FileName;
            public int IconIndex;
        }

        /// <summary>
        /// ExtractIcon function extracts an icon from the specified file. 
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "ExtractIconA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        static extern IntPtr ExtractIcon(int hInst, string lpszExeFileName, int nIconIndex);

        /// <summary>
        /// This calls represents an instance of NotesBitmapTransForm for constructing an XML Transform to be used for converting Notes rich text to HTML.
        /// </summary>
        public class NotesBitmapTransForm
        {
            public int ImageIndex = 1;
            public string ImageFileNamePrefix = "Image";
            /// <summary>
            /// Path of the XML log, which is the DXL path with its extension changed to xml and
            /// lists every image file this exporter wrote.
            /// </summary>
            private string _xmlFileName = string.Empty;

            public NotesBitmapTransForm(string dxlFileName)
            {
                _xmlFileName = System.IO.Path.ChangeExtension(dxlFileName, "xml");
            }

            /// <summary>
            /// Creates the log with an empty LNDView root only when it does not exist, so paths
            /// from earlier exports of the same DXL file are kept.
            /// </summary>
            private void CreateXmlFile()
            {
                if (!System.IO.File.Exists(_xmlFileName))
                {
                    string rootNodeStr = @"<LNDView></LNDView>";
                    XmlDocument vdoc = new XmlDocument();
                    vdoc.LoadXml(rootNodeStr);
                    vdoc.Save(_xmlFileName);
                }

            }

            /// <summary>
            /// Appends one ImgPath element under the LNDView root and saves. imgPath is placed into
            /// markup text, so it must not contain characters such as '&lt;' or '&amp;' that would
            /// break the fragment.
            /// </summary>
            private void AddImgPathToXml(string imgPath)
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(_xmlFileName);
                string fragXml = string.Format("<ImgPath>{0}</ImgPath>", imgPath);
                XmlNode rootNode = doc.SelectSingleNode(@"//LNDView");
                XmlDocumentFragment docFrag = doc.CreateDocumentFragment();
                docFrag.InnerXml = fragXml;
                rootNode.AppendChild(docFrag);
                doc.Save(_xmlFileName);
            }

            /// <summary>
            /// Returns an empty paragraph whatever data holds.
            /// </summary>
            public string CreateParagraph(string data)
            {
                return "<P></P>";
            }

            /// <summary>
            /// Returns the argument's string form; a null argument throws.
            /// </summary>
            public string PrepareXmlFragment(Object obj)
            {
                string xmlDoc = string.Empty;

                return obj.ToString();
            }

            /// <summary>
            /// Writes base64 image data to a temporary file and returns its file URI. extn gives
            /// the extension; when it is empty, the decoded bytes are sniffed by ExtractUrl. Only
            /// values shorter than 5 characters are treated as extensions and cause a write; a
            /// longer value is returned unchanged without writing. Any exception returns an empty
            /// string.
            /// </summary>
            public string ExportBitmap(string base64String, string extn)
            {
                try
                {
                    System.Threading.Thread.Sleep(10);
                    string vstr = extn;
                    if (vstr.Length == 0)
                    {
                        vstr = Encoding.UTF8.GetString(Convert.FromBase64String(base64String));
                        vstr = ExtractUrl(vstr);
                    }

                    if (vstr.Length < 5)
                    {
                        CreateXmlFile();
                        string addFilePathPart = System.IO.Path.GetTempPath();
                        Random vitr = new Random();
                        bool bBreak = true;
                        while (bBreak)
                        {
                            int sitr = vitr.Next(1, 10000000);
                            // A random number from 1 to 9,999,999 forms
                            // '<temp>\imanem\LNDV_<n>.<ext>', retried until the name is free; the
                            // imanem folder is created when missing.
                            string strfileName = string.Format("{0}\\{1}_{2}.{3}", "imanem","LNDV", sitr.ToString(), vstr);
                            vstr = Path.Combine(addFilePathPart, strfileName);
                            bBreak = File.Exists(vstr);
                        }
                        if (!Directory.Exists(Path.GetDirectoryName(vstr)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(vstr));
                        }

                        byte[] btArr = Convert.FromBase64String(base64String);
                        BinaryWriter bw = new BinaryWriter(File.Open(vstr, FileMode.Create, FileAccess.Write));
                        bw.Write(btArr);
                        bw.Close();

                        // The prefix 'file:' plus three backslashes is joined directly to the
                        // path. The result is logged in the XML file and returned for use in src
                        // attributes.
                        string fileUri = "file:\\\\\\";
                        if (vstr.Length > 0)
                        {
                            vstr = fileUri + vstr;
                        }
                        AddImgPathToXml(vstr);
                    }

                    return vstr;
                }
                catch (Exception e)
                {
                    string tstr = e.Message;
                }
                return "";
            }

            /// <summary>
            /// Extracts Url of Notes Bitmap Image.
            /// </summary>
            /// <param name="itemString"></param>
            /// <returns></returns>
            private static string ExtractUrl(string itemString)
            {
                // Maps the decoded image's leading text to a label, testing in order: GIF at
                // offset 0, JFIF at offset 6, PNG at offset 1, BM at offset 0 (giving BMP), or
                // JPEG anywhere. The first match is kept, and without a match the result is an
                // empty string. U+FFFD replacement characters are removed before returning.
                string strExt = "";

                if (strExt.Length == 0)
                {
                    strExt = (itemString.ToUpper().IndexOf("GIF") == 0) ? ("GIF") : (strExt);
                }

                if (strExt.Length == 0)
                {
                    strExt = (itemString.ToUpper().IndexOf("JFIF") == 6) ? ("JFIF") : (strExt);
                }

                if (strExt.Length == 0)
                {
                    strExt = (itemString.ToUpper().IndexOf("PNG") == 1) ? ("PNG") : (strExt);
                }

                if (strExt.Length == 0)
                {
                    strExt = (itemString.ToUpper().IndexOf("BM") == 0) ? ("BMP") : (strExt);
                }

                if (strExt.Length == 0)
                {
                    strExt = (itemString.ToUpper().IndexOf("JPEG") >= 0) ? ("JPEG") : (strExt);
                }

                itemString = strExt;
                if (itemString.Length == 0)
                {
                    int nPos = itemString.ToLower().IndexOf("http");

                    /* We have base content type as bitmap image for the rich text item. */
                    /* This has to be parsed out to extract URL (as the base) */
                    if (nPos != -1)
                    {
                        itemString = itemString.Substring(nPos);
                        itemString = itemString.Substring(0, itemString.IndexOf('\0'));
                    }
                }
                itemString = itemString.Replace('\uFFFD'.ToString(), "");
                return itemString;
            }
        }
    }

}

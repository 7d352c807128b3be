/*
 * Builds a bold HTML header from an XML template that sits in the same folder as the executing
 * assembly. LoadXML opens a forward-only reader on the template, and ReturnHeader walks its Line
 * and Section elements. Each Section's text goes to GetSection, which swaps bracketed tokens for
 * workspace attribute values fetched through ResolveCustom. ReturnHeader stores the FileEmail and
 * DMS it is given in fields that ResolveCustom reads, so the calls run LoadXML, then ReturnHeader,
 * then Close. Each method catches its own exceptions, logs them and returns false or an empty
 * string instead of throwing.
 */
using System;
using System.Linq;
using System.Xml;

namespace weldaVo.Worksite.Common.EmailAssist
{
    class XMLHandler
    {
        /// <summary>
        /// Opened by LoadXML, consumed by ReturnHeader and released by Close; being forward-only,
        /// it yields the template's nodes once per load.
        /// </summary>
        private XmlTextReader xmlFile;
        /// <summary>
        /// Set on each ReturnHeader call so ResolveCustom can read attribute values and look up
        /// attribute IDs and descriptions.
        /// </summary>
        private FileEmail results;
        private DMS dms;
        private Debug Log;

        /// <summary>
        /// Every catch block writes to this log, so a null log turns a handled error into a
        /// NullReferenceException.
        /// </summary>
        public XMLHandler(Debug log)
        {
            //Set the debug object.
            Log = log;
        }

        /// <summary>
        /// Sets up the XML reader
        /// </summary>
        public bool LoadXML(string FileName)
        {
            try
            {
                // The path is the assembly location cut at its last backslash plus FileName, e.g.
                // folder\lib.dll with header.xml gives folder\header.xml.
                System.Reflection.Assembly _Assembly = System.Reflection.Assembly.GetExecutingAssembly();
                // A failing constructor is swallowed here; xmlFile then keeps its earlier value,
                // and only a null reader is reported as a failure.
                try
                {
                    xmlFile = new XmlTextReader(_Assembly.Location.Substring(0, _Assembly.Location.LastIndexOf("\\")) + "\\" + FileName);
                    // A null resolver stops the reader from fetching external resources such as a
                    // DTD.
                    xmlFile.XmlResolver = null;
                }
                catch
                {
                }
                //If loaded, return true.
                if (xmlFile != null)
                    return true;
                else
                    throw new Exception("Error occurred on locating XML file");
            }
            catch (Exception ex)
            {
                //Make entry in the log.
                Log.Add(LoggingLib.LogLevelID.LOG_ALL_ERRORS, "ERROR: XMLHandler.XMLHandler -" + ex.Message, "XMLHandler");
                return false;
            }
        }

        public void Close()
        {
            //Closes the XmlFile.
            try
            {
                if (xmlFile != null)
                {
                    xmlFile.Close();
                    // Clearing the field makes a repeated Close do nothing and lets LoadXML's null
                    // check notice when a new reader could not be created.
                    xmlFile = null;
                }
            }
            catch (Exception ex)
            {
                Log.Add(LoggingLib.LogLevelID.LOG_ALL_ERRORS, "ERROR: XMLHandler.Close -" + ex.Message + "-" + ex.StackTrace, "XMLHandler");
            }
        }

        //Return the corretly formated header.
        public string ReturnHeader(FileEmail Results, DMS Dms)
        {
            try
            {
                results = Results;
                dms = Dms;
                string retVal = "";
                bool next = false;
                // Set when the reader already sits on the next node.
                bool skipRead = false;
                //For each XML node.
                while (skipRead || xmlFile.Read())
                {
                    skipRead = false;
                    //Element
                    if (xmlFile.NodeType == System.Xml.XmlNodeType.Element)
                    {
                        //Checks for new line
                        if (xmlFile.Name == "Line")
                        {
                            // A Line element only marks that the next Section starts a new line;
                            // the <br> is added there, and only when text exists and does not
                            // already end in <br>, so the header never starts with a break and
                            // breaks never double up.
                            next = true;
                        }
                        //Checks for section/custom tag.
                        if (xmlFile.Name == "Section")
                        {
                            if (next)
                            {
                                if (retVal != "")
                                {
                                    if (!retVal.EndsWith("<br>", StringComparison.Ordinal))
                                    {
                                        retVal += "<br>";
                                    }
                                }
                                next = false;
                            }
                            string resolveMe = GetSection(xmlFile.ReadElementContentAsString());
                            // ReadElementContentAsString has already moved past the Section end
                            // tag onto the next node, so another Read would skip that node, such
                            // as a Section that follows at once.
                            skipRead = true;
                            if (resolveMe != "")
                            {
                                if (retVal != "")
                                {
                                    if (!retVal.EndsWith("<br>", StringComparison.Ordinal))
                                    {
                                        // Sections on the same line are separated by four
                                        // non-breaking spaces; the first section of a line or of
                                        // the header gets none.
                                        retVal = retVal + "&nbsp;&nbsp;&nbsp;&nbsp;" + resolveMe;
                                    }
                                    else
                                    {
                                        retVal += resolveMe;
                                    }
                                }
                                else
                                {
                                    retVal += resolveMe;
                                }
                            }
                        }
                    }
                }
                // GetSection wraps each value in </b>...<b>, which closes and reopens this bold,
                // so values render unbolded while the literal template text stays bold.
                return "<b>" + retVal + "</b>";
            }
            catch (Exception ex)
            {
                //Error, still return values
                Log.Add(LoggingLib.LogLevelID.LOG_ALL_ERRORS, "ERROR: XMLHandler.ReturnHeader -" + ex.Message, "XMLHandler");
                // Any failure discards the partial header rather than returning it.
                return ""; //Return an empty string.
            }
        }

        /// <summary>
        /// Gathers the text between each [ and the following ] as a token. For "Ref [A] / [BDESC]",
        /// Split gives "Ref ", "A] / ", "BDESC]"; the first part holds no ], so one slot of items
        /// is dropped, leaving items = {A, BDESC}.
        /// </summary>
        private string GetSection(string Section)
        {
            //Get the section.
            try
            {
                string retVal = Section;
                //Explode the string where ever the section starts ([)
                string[] parts = Section.Split('[');
                int x = 0;
                string[] items = new string[parts.Length];
                //foreach part.
                foreach (string part in parts)
                {
                    // Each part without a token, including the empty part before a leading [,
                    // removes the last slot of items, so items ends with one entry per token,
                    // filled in order through x.
                    if (part.Length > 0)
                    {
                        int endPart = part.IndexOf(']');
                        if (endPart != -1)
                        {
                            x++;
                            //The attribute.
                            items[x - 1] = part.Substring(0, endPart);
                        }
                        else {
                            //Remove item as nothing set.
                            string[] newItems = new string[items.Length - 1];
                            for (int j = 0; j < newItems.Length; j++)
                            {
                                newItems[j] = items[j];
                            }
                            items = newItems;
                        }
                    }
                    else
                    {
                        //Remove item as empty.
                        string[] newItems = new string[items.Length - 1];
                        for (int j = 0; j < newItems.Length; j++)
                        {
                            newItems[j] = items[j];
                        }
                        items = newItems;
                    }
                }
                // Text without any tokens is returned unchanged.
                if (items.GetLength(0) == 0)
                {
                    //Nothing to resolve just return the string.
                    return retVal;
                }
                //Foreach attribute.
                foreach (string item in items)
                {
                    //Get the corresponding custom type.
                    string replaceVal = ResolveCustom(item);
                    if (replaceVal != "")
                    {
                        //Replace the item.
                        retVal = retVal.Replace("[" + item + "]", "</b>" + replaceVal + "<b>");
                    }
                    else
                    {
                        // One token resolving to empty drops the whole section, so ReturnHeader
                        // adds nothing for it.
                        return "";
                    }
                }
                //Return retVal.
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Add(LoggingLib.LogLevelID.LOG_ALL_ERRORS, "ERROR: XMLHandler.GetSection -" + ex.Message + "-" + ex.StackTrace, "XMLHandler");
                return ""; //Return an empty string.
            }
        }

        private string ResolveCustom(string Resolve)
        {
            // lineNum records how far the method got, and the catch block logs it to show which
            // step failed.
            int lineNum = 0;
            try
            {
                lineNum = 1;
                //Resolve the attribute.
                lineNum = 2;
                Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID attribID;
                string retVal;
                // A token containing DESC names a select-list attribute: DESC is removed to get
                // the attribute name, and DMS turns the stored value into its description. Any
                // other token yields the stored value itself, with null becoming an empty string.
                if (!Resolve.Contains("DESC"))
                {
                    //It's a normal attribute.
                    //Get the attribute ID.
                    lineNum = 3;
                    attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)dms.GetAttribID(Resolve);
                    lineNum = 4;
                    retVal = results.Workspace.GetAttributeValueByID(attribID) == null ? "" : (string)results.Workspace.GetAttributeValueByID(attribID);

                }
                else
                {
                    //It's a custom select list.
                    //Remove the "DESC" part.
                    //Get the attribute ID.
                    lineNum = 5;
                    attribID = (Com.Jaldenex.WorkSite.weldaVo.imProfileAttributeID)dms.GetAttribID(Resolve.Replace("DESC", ""));
                    lineNum = 6;
                    retVal = dms.GetCustomDescription(attribID, ((string)results.Workspace.GetAttributeValueByID(attribID)));
                }
                lineNum = 7;
                if (retVal == "")
                {
                    return "";
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Log.Add(LoggingLib.LogLevelID.LOG_ALL_ERRORS, "ERROR: XMLHandler.ResolveCustom - at line - " + lineNum.ToString() + " " + ex.Message + "-" + ex.StackTrace, "XMLHandler");
                return ""; //Return an empty string.
            }
        }
    }
}

/*
 * Stores grid column layouts and window settings in one XML file, whose path is fixed at
 * construction, using a single XmlDocument that every method shares. Each column is a property
 * element carrying attributeid, Description, width, Sort and Sorted attributes. Columns are
 * grouped under named sections (Selected, Available or a caller-given name) inside a Columns root.
 * Settings are single elements such as MaxRows, FormSize or QuickViewPosition under a
 * MinerSettings root. Readers and most editors reload the file into the shared document, change it
 * and save it at once, while the setting and table writers first call CreateXMLDocumentIfNecessary
 * so that a missing or unreadable file is replaced by an empty root. Most methods catch their
 * exceptions and report false, null, zero or an empty collection instead.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Com.Jaldenex.WorkSite.weldaVo;
using System.IO;


namespace Jaldenex.Worksite.Windows
{    
    /// <summary>
    /// Holds one XmlDocument that most calls reload from strXMLFilePath. Edits made to the same
    /// file by another instance are therefore picked up at the next call, and anything changed in
    /// memory without a save is lost on that reload.
    /// </summary>
    public class XmlHelper
    {
        #region Properties
        /// <summary>
        /// Attribute names used on each property element. The readers match attributes by these
        /// exact, case-sensitive names, so attributeid and width are lower case while Sort is
        /// capitalised.
        /// </summary>
        public string _AttrIdString
        {
            get
            {
                return _strAttrid;
            }
        }
        public string _WidthString
        {
            get
            {
                return _strWidth;
            }
        }
        public string _SortString
        {
            get
            {
                return _strSort;
            }
        }
        /// <summary>
        /// Element names of the two column sections and of each column entry. The move, add and
        /// remove methods work on the first element with these names below the Columns root.
        /// </summary>
        public string SelString
        {
            get
            {
                return _SelString;
            }
        }
        public string AvString
        {
            get
            {
                return _AvString;
            }
        }
        public string PropString
        {
            get
            {
                return _PropString;
            }
        }
        /// <summary>
        /// Return bare file names with no directory part; reading and writing in this class go only
        /// through the path given to the constructor.
        /// </summary>
        public string DocumentXMLFile
        {
            get
            {
                return _DocXMLFile;
            }
        }
        public string EmailXMLFile
        {
            get
            {
                return _EmailXMLFile;
            }
        }
        public string QueryBuilderXMLFile
        {
            get
            {
                return _QueryBuilderXMLFile;
            }
        }
        public string WorkSpaceXMLFile
        {
            get
            {
                return _WorkSpaceXMLFile;
            }
        }
        public string MinerSettingsXMLFile
        {
            get
            {
                return _MinerSettingsXMLFile;
            }
        }
        public string GroupByXMLFile
        {
            get
            {
                return _GroupByXMLFile;
            }
        }
        //exe location defaults
        public string DefaultDocumentXMLFile
        {
            get
            {
                return _DefaultDocXMLFile;
            }
        }
        public string DefaultEmailXMLFile
        {
            get
            {
                return _DefaultEmailXMLFile;
            }
        }
        public string DefaultQueryBuilderXMLFile
        {
            get
            {
                return _DefaultQueryBuilderXMLFile;
            }
        }
        public string DefaultWorkSpaceXMLFile
        {
            get
            {
                return _DefaultWorkSpaceXMLFile;
            }
        }
        public string DefaultMinerSettingsXMLFile
        {
            get
            {
                return _DefaultMinerSettingsXMLFile;
            }
        }
        public string DefaultGroupByXMLFile
        {
            get
            {
                return _DefaultGroupByXMLFile;
            }
        }
        /// <summary>
        /// Clears the table currently held, then keeps the caller's instance by reference. The
        /// writers look up Description text in it with the imProfileAttributeID value as key, so
        /// keys must be boxed enum values; a boxed int with the same number does not match and the
        /// lookup returns null.
        /// </summary>
        public Hashtable CaptionToPropertyTable
        {
            set 
            {
                _tableCaptionToProperty.Clear();
                _tableCaptionToProperty = value;
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// Full path of the backing file; every load and save in this class uses it.
        /// </summary>
        private string strXMLFilePath = string.Empty;
        /// <summary>
        /// Root element name for column files. It begins every column XPath, and it is the root
        /// written when a column write or CreateDefaultXmlIfNotExists finds the file missing or
        /// unparseable.
        /// </summary>
        private string strXMLSection = "Columns";
        /// <summary>
        /// Shared working document. Most methods reload it before use, so its contents between
        /// calls matter mainly to DeleteAllChildren, which does not reload.
        /// </summary>
        private XmlDocument doc = new XmlDocument();
        private Hashtable tableIndexToProperty = new Hashtable();
        private Hashtable _tableCaptionToProperty = new Hashtable();
        private string _strAttrid = "attributeid";
        private string _strWidth = "width";
        private string _strSort = "Sort";
        /// <summary>
        /// Sorted flag attribute; it has no public property, but it is read and written the same
        /// way as the other attribute names.
        /// </summary>
        private string _strSorted = "Sorted";
        private string _SelString = "Selected";
        private string _AvString = "Available";
        private string _PropString = "property";
        #region exe/DefaultTable save locations
        private string _DocXMLFile = "Document.xml";
        private string _EmailXMLFile = "Email.xml";
        private string _QueryBuilderXMLFile = "QueryBuilder.xml";
        private string _WorkSpaceXMLFile = "Workspace.xml";
        private string _MinerSettingsXMLFile = "MinerSettings.xml";
        private string _GroupByXMLFile = "GroupBy.xml";
        #endregion
        #region exe/DefaultTable load locations
        private string _DefaultDocXMLFile = "DefaultDocument.xml";
        private string _DefaultEmailXMLFile = "DefaultEmail.xml";
        private string _DefaultQueryBuilderXMLFile = "DefaultQueryBuilder.xml";
        private string _DefaultWorkSpaceXMLFile = "DefaultWorkspace.xml";
        private string _DefaultMinerSettingsXMLFile = "DefaultMinerSettings.xml";
        private string _DefaultGroupByXMLFile = "DefaultGroupBy.xml";
        #endregion
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the path. Nothing is read or created until a method runs, and the file is
        /// created only by a writer or by CreateDefaultXmlIfNotExists.
        /// </summary>
        public XmlHelper(string xmlFilePath)
        {
            strXMLFilePath = xmlFilePath;
        }
        #endregion

        #region Public Functions
        
        /// <summary>
        /// Empties the first element named sectionName anywhere in the document currently in
        /// memory, removing its attributes as well as its children, and saves that document over
        /// the file. Because it does not reload, it acts on whatever an earlier call loaded; before
        /// any load the document is empty, nothing is found and it returns without saving.
        /// </summary>
        public void DeleteAllChildren(string sectionName)
        {
            try
            {
                XmlNodeList nodeList = doc.GetElementsByTagName(sectionName);
                if (nodeList.Count == 0)
                    return;
                XmlNode node = nodeList.Item(0);
                node.RemoveAll();
                doc.Save(strXMLFilePath);
            }
            catch (Exception e) { e.Message.ToString(); }
            return;
        }

        /// <summary>
        /// Turns each node into a WSColumn, in list order, by matching attribute names. Attributes
        /// with other names, such as Description, are ignored, and missing ones leave the
        /// WSColumn's own defaults. Sort and Sorted become true only for the exact text 1, so
        /// "true" or "01" read as false.
        /// </summary>
        public void LoadListfromNode(XmlNodeList nodeList, out List<WSColumn> OuttempList)
        {
            List<WSColumn> tempList = new List<WSColumn>();

            // A parse failure, a null nodeList, or a node whose Attributes is null (such as a
            // comment) ends the loop. The list then holds the columns finished before that point,
            // without the one being read.
            try
            {
                for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlAttributeCollection attrbColl = nodeList[i].Attributes;
                    WSColumn tempObj = new WSColumn();
                    for (int j = 0; j < attrbColl.Count; j++)
                    {
                        string name = attrbColl[j].Name;
                        if (name == _strAttrid)
                        {
                            // Parsed in base 10, so "12" gives 12 and non-numeric text throws. The
                            // int is cast to the enum without checking that it names a defined
                            // member.
                            tempObj.AttrId = (imProfileAttributeID)Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                        if (name == _strWidth)
                        {
                            tempObj.Width = Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                        if (name == _strSort)
                        {
                            tempObj.bAsc = (attrbColl[j].Value == "1") ? true : false;
                        }
                        if (name == _strSorted)
                        {
                            tempObj.bSorted = (attrbColl[j].Value == "1") ? true : false;
                        }
                    }
                    tempList.Add(tempObj);
                }
            }
            catch (Exception e) { e.Message.ToString(); }

            OuttempList = tempList;
        }

        /// <summary>
        /// Same parsing as LoadListfromNode, but each WSColumn is stored under its position as a
        /// boxed int key, so three property nodes become keys 0, 1 and 2.
        /// WriteTableToSectionXmlFile reads a table by exactly these keys, which lets a loaded
        /// table be written back in the same order.
        /// </summary>
        public void LoadTablefromNode(XmlNodeList nodeList, out Hashtable OuttempTable)
        {
            Hashtable tempTable = new Hashtable();

            try
            {
                int column = 0;
                for (int i = 0; i < nodeList.Count; i++)
                {
                    XmlAttributeCollection attrbColl = nodeList[i].Attributes;
                    WSColumn tempObj = new WSColumn();
                    for (int j = 0; j < attrbColl.Count; j++)
                    {
                        string name = attrbColl[j].Name;
                        if (name == _strAttrid)
                        {
                            tempObj.AttrId = (imProfileAttributeID)Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                        if (name == _strWidth)
                        {
                            tempObj.Width = Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                        if (name == _strSort)
                        {
                            tempObj.bAsc = (attrbColl[j].Value == "1") ? true : false;
                        }
                        if (name == _strSorted)
                        {
                            tempObj.bSorted = (attrbColl[j].Value == "1") ? true : false;
                        }
                    }
                    // column rises only after a successful add, so even after a failure the keys
                    // stay contiguous from 0.
                    tempTable.Add(column, tempObj);
                    column++;
                }
            }
            catch (Exception e) { e.Message.ToString(); }

            OuttempTable = tempTable;
        }

        /// <summary>
        /// Reloads the file and parses, by position, the children of the first matching section
        /// below the Columns root. When the file or section is missing, the node list is null,
        /// LoadTablefromNode's catch swallows the resulting exception, and an empty table comes
        /// back. The out parameter shares the field's name, so only the caller's variable is set.
        /// </summary>
        public void LoadTablefromSection(string sectionName, out Hashtable tableIndexToProperty)
        {
            Hashtable tempTable = new Hashtable();
            XmlNodeList nodeList = ReadChildNodesFromXmlFile(sectionName);

            LoadTablefromNode(nodeList, out tempTable);

            tableIndexToProperty = tempTable;
        }

        /// <summary>
        /// Appends one property element per table entry to the first section named sectionName,
        /// creating that section as a child of the root when it is absent. Existing children of the
        /// section remain, so writing the same table twice leaves both sets in the file.
        /// </summary>
        public void WriteTableToSectionXmlFile(string sectionName, Hashtable tableSelectedColClass)
        {
            try
            {
                // Loads the file, or replaces a missing or unparseable one with an empty Columns
                // root, so the lookup below has a document to search.
                CreateXMLDocumentIfNecessary(strXMLSection);

                // Example: sectionName Selected gives /Columns//Selected, which matches a Selected
                // element at any depth below a root named Columns. If the file's root has another
                // name, nothing matches and a new section is appended to that root.
                string strXPath = "/" + strXMLSection + "//";
                strXPath = strXPath + sectionName;
                XmlNode parentNode = (XmlNode)null;
                int iTemp = 0;
                string strTemp = "";

                try
                {
                    XmlNodeList xnList = doc.SelectNodes(strXPath);

                    if (xnList.Count == 0)
                    {
                        XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, sectionName, "");

                        parentNode = doc.DocumentElement.AppendChild(NewNode);
                        // The new section is saved at once, so it stays on disk even if the loop
                        // below fails.
                        doc.Save(strXMLFilePath);
                    }
                    else
                    {
                        parentNode = xnList[0];
                    }
                }
                catch (Exception e) { e.Message.ToString(); }

                // Reads entries by int key from 0 to Count-1, the form LoadTablefromNode builds.
                // If a key in that range is missing, the cast yields null, reading AttrId throws,
                // and the outer catch stops the write with earlier entries already saved. If the
                // section lookup failed, parentNode is null and the first append throws in the
                // same way.
                for (int iLoop = 0; iLoop < tableSelectedColClass.Count; ++iLoop)
                {
                    // Attributes are added in the order attributeid, Description, width, Sort,
                    // Sorted. SetWidth, SortColumnAttr and SetSortedColumnAttr write by indexes 2,
                    // 3 and 4, so this order has to stay as it is.
                    XmlNode xNode = doc.CreateNode(XmlNodeType.Element, _PropString, "");
                    WSColumn tempAttrObj = new WSColumn();
                    tempAttrObj = (WSColumn)tableSelectedColClass[iLoop];
                    XmlAttribute attrib = doc.CreateAttribute(_strAttrid);
                    imProfileAttributeID id = tempAttrObj.AttrId;
                    iTemp = (int)id;
                    strTemp = iTemp.ToString();
                    attrib.Value = strTemp;
                    xNode.Attributes.Append(attrib);
                    //desc node
                    attrib = doc.CreateAttribute("Description"); 
                    // The caption is looked up with the enum value as key (see
                    // CaptionToPropertyTable).
                    attrib.Value = (string)_tableCaptionToProperty[id];
                    xNode.Attributes.Append(attrib);

                    attrib = doc.CreateAttribute(_strWidth);
                    iTemp = tempAttrObj.Width;
                    strTemp = iTemp.ToString();
                    attrib.Value = strTemp;
                    xNode.Attributes.Append(attrib);

                    attrib = doc.CreateAttribute(_strSort);
                    iTemp = (tempAttrObj.bAsc) ? 1 : 0;
                    strTemp = iTemp.ToString();
                    attrib.Value = strTemp;
                    xNode.Attributes.Append(attrib);

                    attrib = doc.CreateAttribute(_strSorted);
                    iTemp = (tempAttrObj.bSorted) ? 1 : 0;
                    strTemp = iTemp.ToString();
                    attrib.Value = strTemp;
                    xNode.Attributes.Append(attrib);

                    parentNode.AppendChild(xNode);
                    // Saving after each element means an exception part way through keeps the
                    // elements already written.
                    doc.Save(strXMLFilePath);
                }
            }
            catch (Exception e) { e.Message.ToString(); }
        }

        /// <summary>
        /// Appends one element named elementName with text nodeText to the first section named
        /// sectionName, creating the section under the root when missing, and saves. Attribute
        /// pairs are taken by index from the two arrays up to numberofAttributes. A count larger
        /// than either array throws before the element is attached, so the element is not saved,
        /// though a newly created section already was.
        /// </summary>
        public void WriteXMLNodesToXmlFile(string sectionName, string elementName, string nodeText,
            string[] attributeNames, string[] attributeValues, int numberofAttributes)
        {
            try
            {
                CreateXMLDocumentIfNecessary(strXMLSection);

                string strXPath = "/" + strXMLSection + "//";
                strXPath = strXPath + sectionName;

                XmlNode parentNode = (XmlNode)null;

                try
                {
                    XmlNodeList xnList = doc.SelectNodes(strXPath);

                    if (xnList.Count == 0)
                    {
                        XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, sectionName, "");

                        parentNode = doc.DocumentElement.AppendChild(NewNode);
                        doc.Save(strXMLFilePath);
                    }
                    else
                    {
                        parentNode = xnList[0];
                    }
                }
                catch (Exception e) { e.Message.ToString(); }

                XmlNode xNode = doc.CreateNode(XmlNodeType.Element, elementName, "");

                xNode.InnerText = nodeText;

                // A null or empty name array skips attributes whatever numberofAttributes says. A
                // null value array with names present throws, and the element is dropped.
                if (attributeNames != null && attributeNames.GetLength(0) > 0)
                {
                    for (int iLoop = 0; iLoop < numberofAttributes; ++iLoop)
                    {
                        XmlAttribute attrib = doc.CreateAttribute(attributeNames[iLoop]);
                        attrib.Value = attributeValues[iLoop];
                        xNode.Attributes.Append(attrib);
                    }
                }

                parentNode.AppendChild(xNode);
                doc.Save(strXMLFilePath);
            }
            catch (Exception e) { e.Message.ToString(); }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Loads the file into doc. If that fails for any reason, the file is created or truncated,
        /// rewritten as only an XML declaration and an empty root named strSection, and loaded. An
        /// existing file that fails to parse therefore loses all its content, while a readable file
        /// keeps its own root even when strSection names another. Exceptions raised while
        /// rebuilding are not caught here and reach the caller's catch.
        /// </summary>
        private void CreateXMLDocumentIfNecessary(string strSection)
        {
            try
            {
                doc.Load(strXMLFilePath);
            }
            catch(Exception e)
            {
                FileInfo info = new FileInfo(strXMLFilePath);
                if (info.Exists == false)
                {
                    // Create returns an open stream; closing it at once lets the writer below open
                    // the same path.
                    info.Create().Close();
                    XmlTextWriter writer = new XmlTextWriter(strXMLFilePath, null);

                    //Write the xml declaration. The writer adds the
                    //tag <?xml version="1.0"?>
                    writer.WriteStartDocument();

                    //Start our first element. Think of this as the main 
                    //table that encloses associated items.
                    writer.WriteStartElement(strSection);

                    //The end tag for our first element is placed. </>
                    writer.WriteEndElement();

                    //Close the writer and flush to disk its contents.
                    writer.Close();
                    // The writer is closed before this load, so the file is complete on disk when
                    // it is read back.
                    doc.Load(strXMLFilePath);
                }
                else
                {
                    // Truncate empties the file that failed to parse before the empty root is
                    // written into it.
                    FileStream fi = info.Open(FileMode.Truncate);
                    if (fi != (FileStream)null)
                        fi.Close();

                    XmlTextWriter writer = new XmlTextWriter(strXMLFilePath, null);

                    //Write the xml declaration. The writer adds the
                    //tag <?xml version="1.0"?>
                    writer.WriteStartDocument();

                    //Start our first element. Think of this as the main 
                    //table that encloses associated items.
                    writer.WriteStartElement(strSection);

                    //The end tag for our first element is placed. </>
                    writer.WriteEndElement();

                    //Close the writer and flush to disk its contents.
                    writer.Close();
                    doc.Load(strXMLFilePath);
                }
                e.Message.ToString();
            }
        }

        /// <summary>
        /// Reloads the file and returns the child nodes of the first element named sectionName
        /// below a root named by strXMLSection. It returns null when the file is missing or
        /// unparseable, when the root has another name, or when the section is absent. Unlike the
        /// writers, it never creates the file. Every child node type is included, so a comment
        /// inside a section comes back too.
        /// </summary>
        public XmlNodeList ReadChildNodesFromXmlFile(string sectionName)
        {
            XmlNodeList outputNode = (XmlNodeList)null;

            try
            {
                doc.Load(strXMLFilePath);
                
                string strXPath = "/" + strXMLSection + "//";
                strXPath = strXPath + sectionName;
                XmlNodeList xnList = doc.SelectNodes(strXPath);

                if (xnList.Count == 0)
                    return outputNode;

                XmlNode parentNode = xnList.Item(0);
                outputNode = parentNode.ChildNodes;
            }
            catch (Exception e) { e.Message.ToString(); }
            return outputNode;
        }

        /// <summary>
        /// Moves the Selected property with MoveId so that it directly follows the one with
        /// MoveAfterId inside the first Selected section, then saves. It returns false when MoveId
        /// is not found, when no Selected section exists, or when InsertAfter throws because the
        /// anchor is not a direct child of that section. When only MoveAfterId is missing, nothing
        /// moves, but the file is saved and true is returned.
        /// </summary>
        public bool MoveAfterInSelectionNode(imProfileAttributeID MoveId, imProfileAttributeID MoveAfterId)
        {
            try
            {
                doc.Load(strXMLFilePath);

                int iTemp = (int)MoveId;
                string strId = iTemp.ToString();
                // Example: MoveId with value 7 gives
                // //Columns//Selected//property[@attributeid=7]. The attribute text is compared as
                // a number, and the first match in document order is taken. The names Columns and
                // Selected are written out here, so renaming strXMLSection or SelString does not
                // change this lookup.
                string strXPath = "//Columns//Selected" + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeMaveIt = doc.SelectSingleNode(strXPath);

                if (nodeMaveIt != null)
                {
                    iTemp = (int)MoveAfterId;
                    strId = iTemp.ToString();
                    strXPath = "//Columns//Selected" + "//property[@attributeid=";
                    strXPath += strId;
                    strXPath += "]";
                    XmlNode nodeMoveAfter = doc.SelectSingleNode(strXPath);

                    if (nodeMoveAfter != null)
                    {
                        string strSel = "/" + strXMLSection + "//" + SelString;
                        XmlNode nodeSel = doc.SelectNodes(strSel).Item(0);

                        // InsertAfter first takes a node that is already in the tree out of its
                        // old place, so the element is moved, not copied.
                        if (nodeSel != null)
                            nodeSel.InsertAfter(nodeMaveIt, nodeMoveAfter);
                        else
                            return false;
                    }
                }
                else
                {
                    return false;
                }
                doc.Save(strXMLFilePath);
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Mirror of MoveAfterInSelectionNode using InsertBefore, with the same results. It returns
        /// false for a missing MoveId, a missing Selected section or an anchor outside that
        /// section, and true with nothing moved when only MoveBeforeId is missing.
        /// </summary>
        public bool MoveBeforeInSelectionNode(imProfileAttributeID MoveId, imProfileAttributeID MoveBeforeId)
        {
            try
            {
                doc.Load(strXMLFilePath);

                int iTemp = (int)MoveId;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//Selected" + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeMaveIt = doc.SelectSingleNode(strXPath);

                if (nodeMaveIt != null)
                {
                    iTemp = (int)MoveBeforeId;
                    strId = iTemp.ToString();
                    strXPath = "//Columns//Selected" + "//property[@attributeid=";
                    strXPath += strId;
                    strXPath += "]";
                    XmlNode nodeMoveBefore = doc.SelectSingleNode(strXPath);

                    if (nodeMoveBefore != null)
                    {
                        string strSel = "/" + strXMLSection + "//" + SelString;
                        XmlNode nodeSel = doc.SelectNodes(strSel).Item(0);

                        if (nodeSel != null)
                            nodeSel.InsertBefore(nodeMaveIt, nodeMoveBefore);
                        else
                            return false;
                    }
                }
                else
                {
                    return false;
                }
                doc.Save(strXMLFilePath);
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Adds a property for attrid to the first section named strNode, creating that section
        /// under the root when //Columns//strNode matches nothing, and saves. It returns true only
        /// when a new property was added. If one with that id already exists, it returns false and
        /// nothing is saved, not even a section just created.
        /// </summary>
        public bool AddGroupByColAttr(imProfileAttributeID attrid, string strNode)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//" + strNode;
                XmlNode nodeToAdd = doc.SelectSingleNode(strXPath);
                string strTemp;

                if (nodeToAdd == null)
                {
                    //Create a new node.
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, strNode, "");
                    // The section is added to whatever the root is, but the lookup below starts at
                    // a root named by strXMLSection. With a root of any other name, that lookup
                    // finds nothing, false is returned, and the added section is never saved.
                    doc.DocumentElement.AppendChild(NewNode);
                }

                strXPath += "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";

                if (doc.SelectSingleNode(strXPath) == null)
                {
                    string strNodeTo = "/" + strXMLSection + "//" + strNode;
                    XmlNode nodeMoveTo = doc.SelectNodes(strNodeTo).Item(0);
                    // add new node
                    if (nodeMoveTo != null)
                    {
                        //Create a new node.
                        XmlNode pnode = doc.CreateNode(XmlNodeType.Element, _PropString, "");

                        XmlAttribute attrib = doc.CreateAttribute(_strAttrid);
                        iTemp = (int)attrid;
                        strTemp = iTemp.ToString();
                        attrib.Value = strTemp;
                        pnode.Attributes.Append(attrib);

                        //desc node
                        attrib = doc.CreateAttribute("Description");
                        attrib.Value = (string)_tableCaptionToProperty[attrid];
                        pnode.Attributes.Append(attrib);

                        attrib = doc.CreateAttribute(_strWidth);
                        // New entries get width 100, Sort 0 and Sorted 0. They use the same
                        // attribute order as WriteTableToSectionXmlFile, so the index-based
                        // setters work on them too.
                        iTemp = 100;
                        strTemp = iTemp.ToString();
                        attrib.Value = strTemp;
                        pnode.Attributes.Append(attrib);

                        attrib = doc.CreateAttribute(_strSort);
                        iTemp = 0;
                        strTemp = iTemp.ToString();
                        attrib.Value = strTemp;
                        pnode.Attributes.Append(attrib);

                        attrib = doc.CreateAttribute(_strSorted);
                        iTemp = 0;
                        strTemp = iTemp.ToString();
                        attrib.Value = strTemp;
                        pnode.Attributes.Append(attrib);

                        nodeMoveTo.AppendChild(pnode);

                        doc.Save(strXMLFilePath);
                        return true;
                    }
                }
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Moves the property with attrid from the first Available section to the end of the first
        /// Selected section, then saves. It returns false when the id is not in Available, when no
        /// Available section is found, or when RemoveChild throws because the node is nested deeper
        /// than a direct child.
        /// </summary>
        public bool AddColumnAttr(imProfileAttributeID attrid)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//" + AvString + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeMaveIt = doc.SelectSingleNode(strXPath);

                if (nodeMaveIt != null)
                {
                    string strAv = "/" + strXMLSection + "//" + AvString;
                    XmlNode nodeAv = doc.SelectNodes(strAv).Item(0);

                    if (nodeAv != null)
                        nodeAv.RemoveChild(nodeMaveIt);
                    else
                        return false;
                }
                else
                {
                    return false;
                }

                string strSel = "/" + strXMLSection + "//" + SelString;
                XmlNode nodeSel = doc.SelectNodes(strSel).Item(0);

                // Without a Selected section, the node taken out of Available is not re-attached,
                // yet the save and the true result still follow.
                if (nodeSel != null)
                    nodeSel.AppendChild(nodeMaveIt);

                doc.Save(strXMLFilePath);
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Reverse of AddColumnAttr: takes the property with attrid out of the first Selected
        /// section, appends it to the end of the first Available section and saves, so its width
        /// and sort attributes travel with it. It returns false when the id is not in Selected or
        /// no Selected section is found. A missing Available section leaves the node detached, yet
        /// the save and true still follow.
        /// </summary>
        public bool RemoveColInSelectionNode(imProfileAttributeID attrid)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//Selected" + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeMaveIt = doc.SelectSingleNode(strXPath);

                if (nodeMaveIt != null)
                {
                    string strSel = "/" + strXMLSection + "//" + SelString;
                    XmlNode nodeSel = doc.SelectNodes(strSel).Item(0);

                    if (nodeSel != null)
                        nodeSel.RemoveChild(nodeMaveIt);
                    else
                        return false;
                }
                else
                {
                    return false;
                }

                string strAv = "/" + strXMLSection + "//" + AvString;
                XmlNode nodeAv = doc.SelectNodes(strAv).Item(0);

                if (nodeAv != null)
                    nodeAv.AppendChild(nodeMaveIt);

                doc.Save(strXMLFilePath);
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Deletes the property with attrid from the first section named strNode and saves; the
        /// node is not moved anywhere else. It returns true only when a node was removed. A missing
        /// id, a missing section, or a node that is not a direct child gives false with no save.
        /// </summary>
        public bool RemoveGroupByColAttr(imProfileAttributeID attrid, string strNode)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//" + strNode;
                strXPath += "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeMaveIt = doc.SelectSingleNode(strXPath);

                if (nodeMaveIt != null)
                {
                    string strSel = "/" + strXMLSection + "//" + strNode;
                    XmlNode nodeSel = doc.SelectNodes(strSel).Item(0);

                    if (nodeSel != null)
                    {
                        nodeSel.RemoveChild(nodeMaveIt);
                        doc.Save(strXMLFilePath);
                        return true;
                    }
                }
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Writes the width of the Selected property with attrid into attribute index 2. That index
        /// is width only under the attributeid, Description, width order used by the writers here;
        /// a node with fewer than three attributes makes the method return false. An id not found
        /// in Selected changes nothing but still returns true, so false means the load or the write
        /// failed.
        /// </summary>
        public bool SetWidth(imProfileAttributeID attrid, int iWidth)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//" + SelString + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeSetIt = doc.SelectSingleNode(strXPath);

                if (nodeSetIt != null)
                {
                    nodeSetIt.Attributes[2].InnerText = iWidth.ToString();
                    doc.Save(strXMLFilePath);
                }
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Sets Sort (index 3) to 1 for ascending or 0 for descending, and sets Sorted (index 4) to
        /// 1. Only this one property changes, and the Sorted flags of other columns stay as they
        /// are. As with SetWidth, an unknown id returns true without saving.
        /// </summary>
        public bool SortColumnAttr(imProfileAttributeID attrid, bool bAsc)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//" + SelString + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeSetIt = doc.SelectSingleNode(strXPath);

                if (nodeSetIt != null)
                {
                    string strTemp = (bAsc) ? ("1") : ("0");
                    nodeSetIt.Attributes[3].InnerText = strTemp;
                    nodeSetIt.Attributes[4].InnerText = "1";
                    doc.Save(strXMLFilePath);
                }
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }

        /// <summary>
        /// Writes only the Sorted flag (index 4) as 1 or 0 and leaves the sort direction alone.
        /// Within this class, this is the method that can set Sorted back to 0, since
        /// SortColumnAttr always writes 1.
        /// </summary>
        public bool SetSortedColumnAttr(imProfileAttributeID attrid, bool bSortCol)
        {
            try
            {
                doc.Load(strXMLFilePath);
                int iTemp = (int)attrid;
                string strId = iTemp.ToString();
                string strXPath = "//Columns//" + SelString + "//property[@attributeid=";
                strXPath += strId;
                strXPath += "]";
                XmlNode nodeSetIt = doc.SelectSingleNode(strXPath);

                if (nodeSetIt != null)
                {
                    string strTemp = (bSortCol) ? ("1") : ("0");
                    nodeSetIt.Attributes[4].InnerText = strTemp;
                    doc.Save(strXMLFilePath);
                }
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }
        /// <summary>
        /// Reads MaxRows as a direct child of a MinerSettings element anywhere in the file and
        /// parses it in base 10; a MaxRows text of 500 yields 500. A missing file, a missing node
        /// or non-numeric text all yield 0, so 0 cannot be told apart from an unset value.
        /// </summary>
        public int GetMaxRows()
        {
            int iRows = 0;

            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "MaxRows";
                iRows = Convert.ToInt32(doc.SelectSingleNode(strXPath).InnerText, 10);
            }
            catch (Exception e) { e.Message.ToString(); }

            return iRows;
        }

        /// <summary>
        /// Same lookup and parsing as GetMaxRows for AutostartSeconds, again with 0 for a missing
        /// or unreadable value.
        /// </summary>
        public int GetAutostartSeconds()
        {
            int iSeconds = 0;

            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "AutostartSeconds";
                iSeconds = Convert.ToInt32(doc.SelectSingleNode(strXPath).InnerText, 10);
            }
            catch (Exception e) { e.Message.ToString(); }

            return iSeconds;
        }

        /// <summary>
        /// Function to read the Autostart enable from MinerSettings
        /// </summary>
        /// <returns>bool</returns>
        public bool GetAutoStartEnabled(out bool bEnable)
        {
            // The return value says whether the node could be read, and bEnable is true only for
            // the exact text 1. A missing node gives false with bEnable false; the text "true"
            // gives true with bEnable false.
            bool bEnableAutoStart = false;

            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "AutoStartEnabled";

                if (doc.SelectSingleNode(strXPath).InnerText == "1")
                    bEnableAutoStart = true;
                else
                    bEnableAutoStart = false;

                bEnable = bEnableAutoStart;

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            bEnable = bEnableAutoStart;

            return false;
        }

        /// <summary>
        /// Function to read the autofit from MinerSettings
        /// </summary>
        /// <returns>int</returns>
        public int GetAutoFit()
        {
            // -1 marks a missing file or node. When the node exists but its text is not an
            // integer, TryParse sets nAutoFit to 0, so callers see 0 rather than -1.
            int nAutoFit = -1;

            try
            {
                doc.Load(strXMLFilePath);
                XmlNode autofitNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "AutoFit");
                if (autofitNode != null)
                {
                    int.TryParse(autofitNode.InnerText, out nAutoFit);
                }
            }
            catch (Exception e)
            { 
                e.Message.ToString(); 
            }

            return nAutoFit;
        }

        /// <summary>
        /// Returns true when the file already loads. Otherwise it creates or truncates the file,
        /// writes an empty Columns root, loads it and returns false, so false means the file has
        /// just been built rather than that nothing happened. An exception while rebuilding leaves
        /// this method uncaught, because it is raised inside the catch block.
        /// </summary>
        public bool CreateDefaultXmlIfNotExists()
        {
            try
            {
                doc.Load(strXMLFilePath);
                return true;
            }
            catch (Exception e)
            {
                FileInfo info = new FileInfo(strXMLFilePath);
                if (info.Exists == false)
                {
                    info.Create().Close();

                    XmlTextWriter writer = new XmlTextWriter(strXMLFilePath, null);

                    //Write the xml declaration. The writer adds the
                    //tag <?xml version="1.0"?>
                    writer.WriteStartDocument();

                    //Start our first element. Think of this as the main 
                    //table that encloses associated items.
                    writer.WriteStartElement(strXMLSection);

                    //The end tag for our first element is placed. </>
                    writer.WriteEndElement();

                    //Close the writer and flush to disk its contents.
                    writer.Close();
                    doc.Load(strXMLFilePath);
                }
                else
                {
                    // A file that exists but does not parse is emptied here, losing its content,
                    // before the empty root is written.
                    FileStream fi = info.Open(FileMode.Truncate);
                    if (fi != (FileStream)null)
                        fi.Close();

                    XmlTextWriter writer = new XmlTextWriter(strXMLFilePath, null);

                    //Write the xml declaration. The writer adds the
                    //tag <?xml version="1.0"?>
                    writer.WriteStartDocument();

                    //Start our first element. Think of this as the main 
                    //table that encloses associated items.
                    writer.WriteStartElement(strXMLSection);

                    //The end tag for our first element is placed. </>
                    writer.WriteEndElement();

                    //Close the writer and flush to disk its contents.
                    writer.Close();
                    doc.Load(strXMLFilePath);
                }
                e.Message.ToString();
                return false;
            }
        }

        /// <summary>
        /// Makes sure the file loads, rebuilding it with a MinerSettings root when needed, then
        /// overwrites the text of MaxRows, appending that element to the root first if it is
        /// absent. Both this lookup and GetMaxRows need MaxRows directly under an element named
        /// MinerSettings. On a file whose root has another name, each call appends a new MaxRows
        /// that neither of them finds.
        /// </summary>
        public bool WriteMaxRows(int iRows)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "MaxRows");
                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "MaxRows", "");

                    // DocumentElement is the root that CreateXMLDocumentIfNecessary loaded or just
                    // wrote; for a new file that root is MinerSettings.
                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }

                parentNode.InnerText = iRows.ToString();
                doc.Save(strXMLFilePath);
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Same pattern as WriteMaxRows for AutostartSeconds, which GetAutostartSeconds reads back.
        /// </summary>
        public bool WriteAutostartSeconds(int iAutostartSeconds)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "AutostartSeconds");
                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "AutostartSeconds", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }

                parentNode.InnerText = iAutostartSeconds.ToString();
                doc.Save(strXMLFilePath);
                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Function to write whether the Autostart is enabled or not in MinerSettings
        /// </summary>
        /// <param name="bAutoStartEnabled">bool</param>
        /// <returns>true or false</returns>
        public bool WriteAutoStartEnabled(bool bAutoStartEnabled)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "AutoStartEnabled");

                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "AutoStartEnabled", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }
                // Stored as 1 or 0, the exact form GetAutoStartEnabled tests for.
                if (bAutoStartEnabled)
                    parentNode.InnerText = "1";
                else
                    parentNode.InnerText = "0";

                doc.Save(strXMLFilePath);

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Function to read the form location from MinerSettings
        /// </summary>
        /// <returns>Form Location</returns>
        public bool GetFormLocation(out Point _frmLocation)
        {
            // Starts at (0, 0). X and Y are filled from attributes by name, and a missing
            // attribute stays 0. A parse failure returns false but keeps any coordinate already
            // read; for example, X="40" Y="abc" returns false with (40, 0).
            Point frmLocation = new Point();
            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "FormLocation";
                XmlNode locationNode = doc.SelectSingleNode(strXPath);

                if (locationNode != null)
                {
                    XmlAttributeCollection attrbColl = locationNode.Attributes;
                    for (int j = 0; j < attrbColl.Count; j++)
                    {
                        string name = attrbColl[j].Name;
                        if (name == "X")
                        {
                            frmLocation.X = Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                        if (name == "Y")
                        {
                            frmLocation.Y = Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                    }
                }
                else
                {
                    _frmLocation = frmLocation;
                    return false;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                _frmLocation = frmLocation;
                return false;
            }
            _frmLocation = frmLocation;
            return true;
        }

        /// <summary>
        /// Function to read the form Size from MinerSettings
        /// </summary>
        /// <returns>Form Size</returns>
        public bool GetFormSize(out Size _frmSize)
        {
            // Same scheme as GetFormLocation with Width and Height attributes; a node with only
            // Width="800" gives true and a size of 800 by 0.
            Size frmSize = new Size();
            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "FormSize";
                XmlNode locationNode = doc.SelectSingleNode(strXPath);

                if (locationNode != null)
                {
                    XmlAttributeCollection attrbColl = locationNode.Attributes;
                    for (int j = 0; j < attrbColl.Count; j++)
                    {
                        string name = attrbColl[j].Name;
                        if (name == "Width")
                        {
                            frmSize.Width = Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                        if (name == "Height")
                        {
                            frmSize.Height = Convert.ToInt32(attrbColl[j].Value, 10);
                        }
                    }
                }
                else
                {
                    _frmSize = frmSize;
                    return false;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                _frmSize = frmSize;
                return false;
            }
            _frmSize = frmSize;
            return true;
        }

        /// <summary>
        /// Function to read the form state from MinerSettings
        /// </summary>
        /// <returns>Normal, Minimized or Maximized</returns>
        public bool GetFormState(out FormWindowState _fState)
        {
            // The text is compared with the names that WriteFormState stores through
            // FormWindowState.ToString. Any other text leaves Normal and still returns true, while
            // a missing node or file returns false.
            FormWindowState fState = FormWindowState.Normal;
            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "FormState";
                XmlNode stateNode = doc.SelectSingleNode(strXPath);

                if (stateNode != null)
                {
                    if (stateNode.InnerText == "Normal")
                    {
                        fState = FormWindowState.Normal;
                    }
                    if (stateNode.InnerText == "Minimized")
                    {
                        fState = FormWindowState.Minimized;
                    }
                    if (stateNode.InnerText == "Maximized")
                    {
                        fState = FormWindowState.Maximized;
                    }
                }
                else
                {
                    _fState = fState;
                    return false;
                }
            }
            catch (Exception e)
            {
                e.Message.ToString();
                _fState = fState;
                return false;
            }

            _fState = fState;
            return true;
        }
        /// <summary>
        /// Function to read the quickView position from MinerSettings
        /// </summary>
        /// <returns>position</returns>
        public bool GetQuickViewPosition(out DockStyle vOutPos)
        {
            // A missing node leaves posNode null, so the first comparison throws and the catch
            // returns false with None. Text matching none of the six DockStyle names also returns
            // false with None. The names checked are those WriteQuickViewPosition stores with
            // ToString.
            DockStyle iPos = DockStyle.None;

            try
            {
                doc.Load(strXMLFilePath);
                string strXPath = "//" + "MinerSettings" + "/" + "QuickViewPosition";
                XmlNode posNode = doc.SelectSingleNode(strXPath);

                if (posNode.InnerText == "Right")
                {
                    iPos = DockStyle.Right;
                    vOutPos = iPos;
                    return true;
                }
                else if (posNode.InnerText == "Left")
                {
                    iPos = DockStyle.Left;
                    vOutPos = iPos;
                    return true;
                }
                else if (posNode.InnerText == "Bottom")
                {
                    iPos = DockStyle.Bottom;
                    vOutPos = iPos;
                    return true;
                }
                else if (posNode.InnerText == "Fill")
                {
                    iPos = DockStyle.Fill;
                    vOutPos = iPos;
                    return true;
                }
                else if (posNode.InnerText == "None")
                {
                    iPos = DockStyle.None;
                    vOutPos = iPos;
                    return true;
                }
                else if (posNode.InnerText == "Top")
                {
                    iPos = DockStyle.Top;
                    vOutPos = iPos;
                    return true;
                }
            }
            catch (Exception e) { e.Message.ToString(); }
            vOutPos = iPos;
            return false;
        }

        /// <summary>
        /// Function to write the quickView position in MinerSettings
        /// </summary>
        /// <param name="vPosition">DockStyle</param>
        /// <returns>true or false</returns>
        public bool WriteQuickViewPosition(DockStyle vPosition)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "QuickViewPosition");

                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "QuickViewPosition", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }

                // DockStyle.ToString gives the member name, for example Left, which
                // GetQuickViewPosition compares against.
                parentNode.InnerText = vPosition.ToString();

                doc.Save(strXMLFilePath);

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Function to write the form size in MinerSettings
        /// </summary>
        /// <param name="_frmSize">Size</param>
        /// <returns>true or false</returns>
        public bool WriteFormSize(Size _frmSize)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");
                int iTemp;
                string strTemp;

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "FormSize");

                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "FormSize", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }

                // Appending an attribute whose name the element already has replaces the old one,
                // so repeated calls keep a single Width and a single Height instead of piling up
                // attributes.
                XmlAttribute attrib = doc.CreateAttribute("Width");
                iTemp = _frmSize.Width;
                strTemp = iTemp.ToString();
                attrib.Value = strTemp;
                parentNode.Attributes.Append(attrib);

                attrib = doc.CreateAttribute("Height");
                iTemp = _frmSize.Height;
                strTemp = iTemp.ToString();
                attrib.Value = strTemp;
                parentNode.Attributes.Append(attrib);

                doc.Save(strXMLFilePath);

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Function to write the form location in MinerSettings
        /// </summary>
        /// <param name="_frmLocation">Point</param>
        /// <returns>true or false</returns>
        public bool WriteFormLocation(Point _frmLocation)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");
                int iTemp;
                string strTemp;

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "FormLocation");

                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "FormLocation", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }

                // The same replacement rule as in WriteFormSize keeps a single X and a single Y
                // across repeated calls.
                XmlAttribute attrib = doc.CreateAttribute("X");
                iTemp = _frmLocation.X;
                strTemp = iTemp.ToString();
                attrib.Value = strTemp;
                parentNode.Attributes.Append(attrib);

                attrib = doc.CreateAttribute("Y");
                iTemp = _frmLocation.Y;
                strTemp = iTemp.ToString();
                attrib.Value = strTemp;
                parentNode.Attributes.Append(attrib);

                doc.Save(strXMLFilePath);

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Function to write the form state in MinerSettings
        /// </summary>
        /// <param name="fState">FormWindowState</param>
        /// <returns>true or false</returns>
        public bool WriteFormState(FormWindowState fState)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "FormState");

                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "FormState", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }

                // Stored as the enum name (Normal, Minimized or Maximized), which GetFormState
                // matches exactly.
                parentNode.InnerText = fState.ToString();

                doc.Save(strXMLFilePath);

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }

            return false;
        }

        /// <summary>
        /// Function to write the Autofit in MinerSettings
        /// </summary>
        /// <param name="enable">int</param>
        /// <returns>true or false</returns>
        public bool WriteAutoFit(int enable)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");

                XmlNode parentNode = doc.SelectSingleNode("//" + "MinerSettings" + "/" + "AutoFit");

                if (parentNode == (XmlNode)null)
                {
                    XmlNode NewNode = doc.CreateNode(XmlNodeType.Element, "AutoFit", "");

                    parentNode = doc.DocumentElement.AppendChild(NewNode);
                }
                // Any integer is stored as given; GetAutoFit reads it back and keeps -1 for a
                // missing file or node.
                parentNode.InnerText = enable.ToString();
                doc.Save(strXMLFilePath);

                return true;
            }
            catch (Exception e) { e.Message.ToString(); }
            return false;
        }
        #endregion
    }
}

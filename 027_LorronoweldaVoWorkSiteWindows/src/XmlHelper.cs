/*
 * Stores user settings for a Windows Forms application in small XML files. Column layouts
 * (attribute id, width, sort flags) live under a Columns root in sections such as Selected and
 * Available, and window, font, row-limit and autostart values live under a MinerSettings root. One
 * XmlHelper is bound to one file path and keeps one XmlDocument. Most methods reload that file,
 * find or change nodes by XPath and save it back at once, so callers share state through the file
 * on disk rather than through memory. Writers first call CreateXMLDocumentIfNecessary, and most
 * methods catch their own exceptions and report failure as false, null, an empty collection or a
 * default value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Com.Jaldenex.WorkSite.weldaVo;

namespace Lorrono.weldaVo.WorkSite.Windows
{
	/// <summary>
	/// Each instance serves a single settings file. The column methods expect a Columns root, and
	/// the MinerSettings getters find their nodes only under a MinerSettings element.
	/// </summary>
	public class XmlHelper
	{
        /// <summary>
        /// Path used by every Load, Save and Delete in the class; only the constructor sets it.
        /// </summary>
        private string strXMLFilePath = string.Empty;
        /// <summary>
        /// Root name used in the "/Columns//section" XPath strings and as the root element of files
        /// rebuilt by CreateDefaultXmlIfNotExists and by the column writers.
        /// </summary>
        private string strXMLSection = "Columns";

        /// <summary>
        /// Shared by all methods. Most methods reload it from the file before use, but
        /// DeleteAllChildren works on whatever an earlier call left loaded.
        /// </summary>
        private XmlDocument doc = new XmlDocument();

		private System.Collections.Hashtable tableIndexToProperty = new System.Collections.Hashtable();
		/// <summary>
		/// Maps an imProfileAttributeID to the text written as each property's Description
		/// attribute. A missing key gives null.
		/// </summary>
		private System.Collections.Hashtable _tableCaptionToProperty = new System.Collections.Hashtable();

		/// <summary>
		/// Attribute names of a property element. The writers emit them in the order attributeid,
		/// Description, width, Sort, Sorted, and SetWidth and the sort setters depend on that order
		/// by index.
		/// </summary>
		private string _strAttrid = "attributeid";
		private string _strWidth = "width";
		private string _strSort = "Sort";
		private string _strSorted = "Sorted";

		/// <summary>
		/// Section names under the Columns root that hold shown columns and hidden columns, plus
		/// the element name used for each column entry.
		/// </summary>
		private string _SelString = "Selected";
		private string _AvString = "Available";
		private string _PropString = "property";
        /// <summary>
        /// Settings file names, with a matching set of default-file names below. The class only
        /// exposes these names; every read and write goes to the path given to the constructor.
        /// </summary>
        private string _DocXMLFile = "Document.xml";
        private string _EmailXMLFile = "Email.xml";
        private string _QueryBuilderXMLFile = "QueryBuilder.xml";
        private string _WorkSpaceXMLFile = "Workspace.xml";
        private string _MinerSettingsXMLFile = "MinerSettings.xml";
        private string _GroupByXMLFile = "GroupBy.xml";

        private string _DefaultDocXMLFile = "DefaultDocument.xml";
        private string _DefaultEmailXMLFile = "DefaultEmail.xml";
        private string _DefaultQueryBuilderXMLFile = "DefaultQueryBuilder.xml";
        private string _DefaultWorkSpaceXMLFile = "DefaultWorkspace.xml";
        private string _DefaultMinerSettingsXMLFile = "DefaultMinerSettings.xml";
        private string _DefaultGroupByXMLFile = "DefaultGroupBy.xml";

        #region Properties
        /// <summary>
        /// Read-only accessors that return the same fixed strings the class uses, so callers can
        /// build matching names and paths.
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
        /// Write-only. Assigning the table replaces the caption lookup used for the Description
        /// attribute.
        /// </summary>
        public System.Collections.Hashtable CaptionToPropertyTable
        {
            set
            {
                // Empties the table held until now before taking the caller's instance by
                // reference. Any other holder of that previous table sees it emptied.
                _tableCaptionToProperty.Clear();
                _tableCaptionToProperty = value;
            }
        }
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
        #endregion

        /// <summary>
        /// Only stores the path. Nothing is loaded until a method calls Load or
        /// CreateXMLDocumentIfNecessary.
        /// </summary>
        public XmlHelper(string xmlFilePath)
        {
            strXMLFilePath = xmlFilePath;
            // With no resolver, Load does not fetch external DTDs or entities referenced by the
            // file.
            doc.XmlResolver = null;
        }
        /// <summary>
        /// Empties the first element with the given tag name and saves the file. It acts on the
        /// document already in memory and does not reload it.
        /// </summary>
        public void DeleteAllChildren(string sectionName)
        {
            try
            {
                // Matches the tag anywhere in the document, not only under Columns. A missing tag
                // leaves the file untouched.
                XmlNodeList nodeList = doc.GetElementsByTagName(sectionName);

                if (nodeList.Count == 0)
                {
                    return;
                }

                XmlNode node = nodeList.Item(0);
                // RemoveAll drops the element's attributes as well as its children, leaving an
                // empty element with the same name.
                node.RemoveAll();
                doc.Save(strXMLFilePath);
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
           
        }
        /// <summary>
        /// No exception handling here, so a failing File.Delete reaches the caller. A missing file
        /// is simply skipped.
        /// </summary>
        public void DeleteXML()
        {
            if (File.Exists(this.strXMLFilePath))
            {
                File.Delete(this.strXMLFilePath);
            }
        }
		/// <summary>
		/// Turns property elements into WSColumn objects in document order. Attributes are matched
		/// by name, and any other attribute, such as Description, is ignored.
		/// </summary>
		public void LoadListfromNode(XmlNodeList nodeList, out List<WSColumn> OuttempList)
		{
            List<WSColumn> tempList = new List<WSColumn>();
			try
			{
                
                WSColumn selColClass;
				XmlNode childNode = null;
				// If an attribute fails to parse, the catch ends the whole loop. For example, a
				// bad width on the third node leaves a list of the first two columns, and the
				// half-built third is dropped.
				for (int i = 0; i < nodeList.Count; i++)
				{
					childNode = nodeList[i];
					XmlAttributeCollection attrColl = childNode.Attributes;
					selColClass = new WSColumn();
					// An attribute that is absent leaves the value a new WSColumn starts with.
					for (int j = 0; j < attrColl.Count; j++)
					{
						string name = attrColl[j].Name;
						if (name == this._strAttrid)
						{
							selColClass.AttrId = (imProfileAttributeID)Convert.ToInt32(attrColl[j].Value,10);
						}
						if (name == this._strWidth)
						{
							selColClass.Width = Convert.ToInt32(attrColl[j].Value,10);
						}
						// Only the exact text "1" counts as true. "0", "true" or an empty value
						// all give false.
						if (name == this._strSort)
						{
							if (attrColl[j].Value == "1")
								selColClass.bAsc = true;
							else
								selColClass.bAsc = false;
						}
						if (name == this._strSorted)
						{
							if (attrColl[j].Value == "1")
								selColClass.bSorted = true;
							else
								selColClass.bSorted = false;
						}
					}
                    // A column is added only after all of its attributes are read.
                    tempList.Add(selColClass);
				}
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
            // Always assigned, so the out list is never null. It is empty when nodeList is null,
            // because reading Count then throws inside the try.
            OuttempList = tempList;
		}

		/// <summary>
		/// Same parsing as LoadListfromNode, but stores the columns in a Hashtable keyed by int
		/// positions 0, 1, 2 and so on. That is the layout the Hashtable overload of
		/// WriteTableToSectionXmlFile reads back.
		/// </summary>
		public void LoadTablefromNode(XmlNodeList nodeList, out Hashtable OuttempTable)
		{
			Hashtable tempTable = new Hashtable();
			try
			{
				XmlNode childNode = null;
				// The key counts only columns that were added, so keys stay contiguous from 0 up
				// to Count-1.
				int i = 0;
				for (int j = 0; j < nodeList.Count; j++)
				{
					childNode = nodeList[j];
					XmlAttributeCollection attrColl = childNode.Attributes;
					WSColumn selColClass = new WSColumn();
					for (int k = 0; k < attrColl.Count; k++)
					{
						string name = attrColl[k].Name;
						if (name == this._strAttrid)
						{
							selColClass.AttrId = (imProfileAttributeID)Convert.ToInt32(attrColl[k].Value,10);
						}
						if (name == this._strWidth)
						{
							selColClass.Width = Convert.ToInt32(attrColl[k].Value,10);
						}
						if (name == this._strSort)
						{
							if (attrColl[k].Value == "1")
								selColClass.bAsc = true;
							else
								selColClass.bAsc = false;
						}
						if (name == this._strSorted)
						{
							if (attrColl[k].Value == "1")
								selColClass.bSorted = true;
							else
								selColClass.bSorted = false;
						}
					}
                    // Each key is unique, so Add cannot fail on a duplicate here.
                    tempTable.Add(i, selColClass);
                    i++;
				}
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			OuttempTable=tempTable;
		}
		/// <summary>
		/// Reads a section's children from the file and returns them keyed by position. For a
		/// missing section or a failed load, ReadChildNodesFromXmlFile returns null, and the result
		/// is an empty table.
		/// </summary>
		public void LoadTablefromSection (string sectionName, out Hashtable tableIndexToProperty)
		{
			Hashtable tempTable = new Hashtable();
            XmlNodeList results = ReadChildNodesFromXmlFile(sectionName);
			LoadTablefromNode(results, out tempTable);
			tableIndexToProperty = tempTable;
		}
		/// <summary>
		/// Appends one property element per column, in list order, to the first matching section
		/// under the Columns root, creating the section if needed. Entries already in the section
		/// are kept and the new ones follow them. DeleteAllChildren can empty a section first.
		/// </summary>
		public void WriteTableToSectionXmlFile(string sectionName, List<WSColumn> tableSelectedColClass)
		{
			try
			{
                // Reloads the file, or rebuilds it with an empty Columns root, so the XPath below
                // runs against current content.
                CreateXMLDocumentIfNecessary(this.strXMLSection);          
				// For sectionName "Selected" this builds "/Columns//Selected", which finds a
				// Selected element at any depth below the root.
				string xPath = "/" + this.strXMLSection  + "//";
				xPath += sectionName;
				XmlNode childnode = null;
				try
				{
					XmlNodeList nodeList = doc.SelectNodes(xPath);
                    // A missing section is appended directly under the document root and saved
                    // right away, before any columns are added.
                    if (nodeList.Count == 0)
                    {
                        XmlNode noohaa = doc.CreateNode("element", sectionName, "");
                        childnode = doc.DocumentElement.AppendChild(noohaa);
                        doc.Save(this.strXMLFilePath);
                    }
                    else 
                    {
                        childnode = nodeList[0];
                    }
				}
				catch(Exception ex)
				{
                    string exM = ex.Message.ToString();
				}
				// The file is saved after each appended column, so if an exception stops the loop,
				// the columns written so far stay on disk.
				for (int i = 0; i < tableSelectedColClass.Count; i++)
				{
					XmlNode Ranga3 = doc.CreateNode("element", this._PropString, "");
					WSColumn selColClass = new WSColumn ();
					selColClass = tableSelectedColClass[i];
					XmlAttribute attributeObj = doc.CreateAttribute(this._strAttrid);
					imProfileAttributeID attrID = selColClass.AttrId;
					int iValue = (int)attrID;
					string strAttrValue = iValue.ToString();
					attributeObj.Value = strAttrValue;
					Ranga3.Attributes.Append(attributeObj);

					// The Description text comes from the caption table set through
					// CaptionToPropertyTable and is keyed by the column's attribute id.
					attributeObj = doc.CreateAttribute("Description");
					attributeObj.Value = (string)_tableCaptionToProperty[attrID];
					Ranga3.Attributes.Append(attributeObj);

					attributeObj = doc.CreateAttribute(this._strWidth);
					iValue = selColClass.Width;
					strAttrValue = iValue.ToString();
					attributeObj.Value = strAttrValue;
					Ranga3.Attributes.Append(attributeObj);
					// Both flags are stored as "1" or "0", which is what the loaders expect when
					// they read them back.
					attributeObj = doc.CreateAttribute(this._strSort);
					if (selColClass.bAsc == true)
						iValue = 1;
					else
						iValue = 0;
					strAttrValue = iValue.ToString();
					attributeObj.Value = strAttrValue;
					Ranga3.Attributes.Append(attributeObj);
					attributeObj = doc.CreateAttribute(this._strSorted);
					if (selColClass.bSorted == true)
						iValue = 1;
					else
						iValue = 0;
					strAttrValue = iValue.ToString();
					attributeObj.Value = strAttrValue;
					Ranga3.Attributes.Append(attributeObj);
					childnode.AppendChild(Ranga3);
					// Saving inside the loop means n columns cause n writes to the file.
					doc.Save(this.strXMLFilePath);
				}
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
		}
        /// <summary>
        /// Hashtable version of the writer. It reads entries by int keys 0 through Count-1, the
        /// layout LoadTablefromNode produces. A table with other keys yields a null entry, whose
        /// AttrId access throws and ends the write.
        /// </summary>
        public void WriteTableToSectionXmlFile(string sectionName, Hashtable tableSelectedColClass)
        {
            try
            {	
                CreateXMLDocumentIfNecessary(this.strXMLSection);       

                string xPath = "/" + this.strXMLSection  + "//";
                xPath += sectionName;

                XmlNode childnode = null;

                try
                {
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    if (nodeList.Count == 0)
                    {
                        XmlNode aliveButDead = doc.CreateNode("element", sectionName, "");
                        childnode = doc.DocumentElement.AppendChild(aliveButDead);
                        
                        doc.Save(this.strXMLFilePath);
                    }
                    else
                    {
                        childnode = nodeList[0];
                    }
                }
                catch (Exception ex)
                {
                    string exM = ex.Message.ToString();
                }

                // Count is the number of entries, so with keys 0, 1 and 2 this visits exactly
                // those three.
                for (int i = 0; i < tableSelectedColClass.Count; i++)
                {
                    XmlNode Ranga3 = doc.CreateNode("element", this._PropString, "");
                    WSColumn selColClass = new WSColumn();
                    // The WSColumn created on the line above is replaced at once by the table's
                    // entry.
                    selColClass = (WSColumn)tableSelectedColClass[i];
                    XmlAttribute attributeObj = doc.CreateAttribute(this._strAttrid);
                    imProfileAttributeID attrID = selColClass.AttrId;
                    int iValue = (int)attrID;
                    string strAttrValue = iValue.ToString();
                    attributeObj.Value = strAttrValue;
                    Ranga3.Attributes.Append(attributeObj);
                    
                    attributeObj = doc.CreateAttribute("Description");
                    attributeObj.Value = (string)_tableCaptionToProperty[attrID];
                    Ranga3.Attributes.Append(attributeObj);

                    attributeObj = doc.CreateAttribute(this._strWidth);
                    iValue = selColClass.Width;
                    strAttrValue = iValue.ToString();
                    attributeObj.Value = strAttrValue;
                    Ranga3.Attributes.Append(attributeObj);
                    attributeObj = doc.CreateAttribute(this._strSort);
                    if (selColClass.bAsc == true)
                        iValue = 1;
                    else
                        iValue = 0;

                    strAttrValue = iValue.ToString();
                    attributeObj.Value = strAttrValue;
                    Ranga3.Attributes.Append(attributeObj);
                    attributeObj = doc.CreateAttribute(this._strSorted);
                    if (selColClass.bSorted == true)
                        iValue = 1;
                    else
                        iValue = 0;
                    strAttrValue = iValue.ToString();
                    attributeObj.Value = strAttrValue;
                    Ranga3.Attributes.Append(attributeObj);
                    childnode.AppendChild(Ranga3);
                    doc.Save(this.strXMLFilePath);
                }
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Adds one element with the given text and attributes to a section under the Columns root,
        /// creating that section under the root if it is absent. numberofAttributes sets how many
        /// name/value pairs are read, so both arrays need at least that many entries.
        /// </summary>
        public void WriteXMLNodesToXmlFile(string sectionName, string elementName, string nodeText,
                                    string[] attributeNames, string[] attributeValues, int numberofAttributes)
        {
            try
            {
                CreateXMLDocumentIfNecessary(this.strXMLSection);          
                string xPath = "/" + this.strXMLSection + "//";
                xPath += sectionName;
                XmlNode childnode = null;
                try
                {
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    if (nodeList.Count == 0)
                    {
                        XmlNode noohaa = doc.CreateNode("element", sectionName, "");
                        childnode = doc.DocumentElement.AppendChild(noohaa);

                        doc.Save(this.strXMLFilePath);
                    }
                    else
                    {
                        childnode = nodeList[0];
                    }
                }
                catch (Exception ex)
                {
                    string exM = ex.Message.ToString();
                }
                // InnerText replaces any content with a single text node; an empty string gives an
                // empty element.
                XmlNode Ranga3 = doc.CreateNode("element", elementName, "");
                Ranga3.InnerText = nodeText;   
                // A null or empty name array skips attributes, whatever numberofAttributes says.
                if (attributeNames != null && attributeNames.GetLength(0) > 0)
                {
                    // A count larger than either array throws IndexOutOfRangeException. The outer
                    // catch then returns before the element is appended.
                    for (int i = 0; i < numberofAttributes; i++)
                    {
                        XmlAttribute attributeObj = doc.CreateAttribute(attributeNames[i]);
                        attributeObj.Value = attributeValues[i];
                        Ranga3.Attributes.Append(attributeObj);
                    }
                }
                childnode.AppendChild(Ranga3);
                doc.Save(this.strXMLFilePath);
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Loads the file into doc. If loading fails for any reason, the file is created or emptied
        /// and rewritten as an XML declaration plus an empty root element named strSection, then
        /// loaded again. An existing file that loads keeps its own root, whatever name is passed
        /// in.
        /// </summary>
        void CreateXMLDocumentIfNecessary(string strSection)
        {
            try
            {
                // A file that exists but does not parse also lands in the catch, and its contents
                // are discarded below.
                doc.Load(this.strXMLFilePath);
            }
            catch (Exception ex)
            {
                // Exceptions raised while rebuilding are not caught here. They pass to the calling
                // method's own catch.
                FileInfo fInfo = new FileInfo(this.strXMLFilePath);
                if (!fInfo.Exists)
                {
                    // The file is created and closed before XmlTextWriter opens it by path, so the
                    // handle is released first.
                    FileStream fs = fInfo.Create();
                    fs.Close();
                    XmlTextWriter textWriter = new XmlTextWriter(this.strXMLFilePath, null);
                    textWriter.WriteStartDocument();
                    textWriter.WriteStartElement(strSection);
                    textWriter.WriteEndElement();
                    textWriter.Close();
                    doc.Load(this.strXMLFilePath);
                }
                else
                {
                    // Truncating to zero length removes the unreadable content before the new root
                    // is written.
                    FileStream filestreamTruncate = fInfo.Open(FileMode.Truncate);
                    if (filestreamTruncate != null)
                    {
                        filestreamTruncate.Close();
                    }   
                    // A null encoding makes XmlTextWriter write UTF-8 without an encoding
                    // attribute in the declaration.
                    XmlTextWriter textWriter = new XmlTextWriter(this.strXMLFilePath, null);
                    textWriter.WriteStartDocument();
                    textWriter.WriteStartElement(strSection);
                    textWriter.WriteEndElement();
                    textWriter.Close();
                    doc.Load(this.strXMLFilePath);
                }

                string extMessage = ex.Message.ToString();
            }
        }

        /// <summary>
        /// Returns the child nodes of the first element named sectionName under the Columns root.
        /// It returns null when the section is absent or the load fails. The list belongs to the
        /// reloaded document, so a later Load in any method replaces what it reflects.
        /// </summary>
        public XmlNodeList ReadChildNodesFromXmlFile(string sectionName)
        {
            XmlNodeList childNodes = null;
            try
            {
                doc.Load(this.strXMLFilePath);
                string xPath = "/" + this.strXMLSection + "//";
                xPath += sectionName;
                // For "Available" the path is "/Columns//Available".
                XmlNodeList nodeList = doc.SelectNodes(xPath);
                // Returns the still-null childNodes, so callers must handle null as well as an
                // empty list.
                if (nodeList.Count == 0)
                    return childNodes;

                XmlNode childnode = nodeList.Item(0);
                // ChildNodes includes every node kind, not only property elements.
                childNodes = childnode.ChildNodes;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return childNodes;
        }
        /// <summary>
        /// Moves the Selected column with id MoveId to sit right after the one with id MoveAfterId,
        /// then saves. It returns false if MoveId is not in Selected, if no Selected element
        /// exists, or if an exception occurs. When MoveAfterId is not found, nothing moves, the
        /// unchanged document is saved and true is returned.
        /// </summary>
        public bool MoveAfterInSelectionNode(imProfileAttributeID MoveId, imProfileAttributeID MoveAfterId)
        {
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)MoveId;
                string strVal = iVal.ToString();
                // For MoveId 7 the path is "//Columns//Selected//property[@attributeid=7]". The
                // match is numeric, so a stored "07" would also match.
                string xPath = "//Columns//Selected//property[@attributeid=";
                xPath += strVal;
                xPath += "]";
                XmlNode moveNode = doc.SelectSingleNode(xPath);
                if (moveNode != null)
                {
                    iVal = (int)MoveAfterId;
                    strVal = iVal.ToString();
                    xPath = "//Columns//Selected//property[@attributeid=";
                    xPath += strVal;
                    xPath += "]";
                    XmlNode afterNode = doc.SelectSingleNode(xPath);

                    // Both nodes must be direct children of the first Selected element. Otherwise
                    // InsertAfter throws, the catch handles it, and the method returns false.
                    if (afterNode != null)
                    {
                        xPath = "/" + this.strXMLSection + "//";
                        xPath += _SelString;
                        XmlNodeList nodeList = doc.SelectNodes(xPath);
                        XmlNode childNode = nodeList.Item(0);
                        if (childNode != null)
                        {
                            // InsertAfter first removes moveNode from its current place, so the
                            // column is moved rather than copied.
                            childNode.InsertAfter(moveNode, afterNode);
                        }
                        else
                            return false;
                    }
                }
                else
                    return false;

                // Saved only on the paths that did not return false above.
                doc.Save(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return false;
        }
        /// <summary>
        /// Mirror of MoveAfterInSelectionNode using InsertBefore. It has the same return values,
        /// including saving and returning true when the target id is absent.
        /// </summary>
        public bool MoveBeforeInSelectionNode(imProfileAttributeID MoveId, imProfileAttributeID MoveBeforeId)
        {
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)MoveId;
                string strVal = iVal.ToString();
                string xPath = "//Columns//Selected//property[@attributeid=";
                xPath += strVal;
                xPath += "]";
                XmlNode moveNode = doc.SelectSingleNode(xPath);
                if (moveNode != null)
                {
                    iVal = (int)MoveBeforeId;
                    strVal = iVal.ToString();
                    xPath = "//Columns//Selected//property[@attributeid=";
                    xPath += strVal;
                    xPath += "]";
                    XmlNode afterNode = doc.SelectSingleNode(xPath);

                    if (afterNode != null)
                    {
                        xPath = "/" + this.strXMLSection + "//";
                        xPath += _SelString;
                        XmlNodeList nodeList = doc.SelectNodes(xPath);
                        XmlNode childNode = nodeList.Item(0);
                        if (childNode != null)
                        {
                            // Here afterNode holds the node found for MoveBeforeId, and moveNode
                            // is placed in front of it.
                            childNode.InsertBefore(moveNode, afterNode);
                        }
                        else
                            return false;
                    }
                }
                else
                    return false;
                doc.Save(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return false;
        }
        /// <summary>
        /// Makes sure a section named strNode exists under Columns and adds a property for attrid
        /// there, with width 100 and both sort flags 0. It returns true only when a new property
        /// was written; an id already in that section returns false and leaves the file unchanged.
        /// </summary>
        public bool AddGroupByColAttr(imProfileAttributeID attrid, string strNode)
        {
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
                string strVal = iVal.ToString();
                // For strNode "GroupBy" the lookup is "//Columns//GroupBy".
                string xPath = "//Columns//";
                xPath += strNode;
                XmlNode curNode = doc.SelectSingleNode(xPath);

                // A new section is only added in memory here. It is saved together with the new
                // property below, or not at all if the property already exists.
                if (curNode == null)
                {
                    XmlNode newNode = doc.CreateNode("element", strNode, "");
                    doc.DocumentElement.AppendChild(newNode);
                }

                // Extends the section path, for example to
                // "//Columns//GroupBy//property[@attributeid=12]", so it finds the id only within
                // that section.
                xPath += "//property[@attributeid=";
                xPath += strVal;
                xPath += "]";
                XmlNode attrNode = doc.SelectSingleNode(xPath);

                // A null result means the id is not present in the section yet.
                if (attrNode == null)
                {
                    xPath = "/" + this.strXMLSection + "//";
                    xPath += strNode;
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    XmlNode childNode = nodeList.Item(0);
                    if (childNode != null)
                    {
                        XmlNode Ranga3 = doc.CreateNode("element", this._PropString, "");
                        XmlAttribute attributeObj = doc.CreateAttribute(this._strAttrid);
                        iVal = (int)attrid;
                        strVal = iVal.ToString();
                        attributeObj.Value = strVal;
                        Ranga3.Attributes.Append(attributeObj);

                        attributeObj = doc.CreateAttribute("Description");                        
                        attributeObj.Value = (string)_tableCaptionToProperty[attrid];
                        Ranga3.Attributes.Append(attributeObj);

                        attributeObj = doc.CreateAttribute(this._strWidth);
                        // New entries get a width of 100, ascending off and not sorted.
                        iVal = 100;
                        strVal = iVal.ToString();
                        attributeObj.Value = strVal;
                        Ranga3.Attributes.Append(attributeObj);

                        attributeObj = doc.CreateAttribute(this._strSort);
                        iVal = 0;
                        strVal = iVal.ToString();
                        attributeObj.Value = strVal;
                        Ranga3.Attributes.Append(attributeObj);

                        attributeObj = doc.CreateAttribute(this._strSorted);
                        iVal = 0;
                        strVal = iVal.ToString();
                        attributeObj.Value = strVal;
                        Ranga3.Attributes.Append(attributeObj);
                        childNode.AppendChild(Ranga3);
                        doc.Save(this.strXMLFilePath);
                        return true;                        
                    }
                    else
                        return false; 
                }
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            // Also reached when the property already exists, so false can mean either a duplicate
            // or an error.
            return false;
        }

        // this function adds the column attribute in the available node to the selected node. 
        // if the column is already in the selected node do nothing.
        public bool AddColumnAttr(imProfileAttributeID attrid)
        {
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
                string strVal = iVal.ToString();
                string xPath = "//Columns//Available//property[@attributeid=";
                xPath += strVal;
                xPath += "]";
                XmlNode remNode = doc.SelectSingleNode(xPath);
                // The column must currently be in Available. An id that is only in Selected
                // returns false, which is how an already selected column is left alone.
                if (remNode != null)
                {
                    xPath = "/" + this.strXMLSection + "//";
                    xPath += _AvString;
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    XmlNode childNode = nodeList.Item(0);
                    if (childNode != null)
                    {
                        // The node is detached from Available first so that it can be appended to
                        // Selected below.
                        childNode.RemoveChild(remNode);
                    }
                    else
                        return false;
                }
                else
                    return false;

                {
                    // If no Selected element exists, the column has already left Available in
                    // memory, and saving writes it out as removed from both sections.
                    xPath = "/" + this.strXMLSection + "//";
                    xPath += _SelString;
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    XmlNode childNode = nodeList.Item(0);
                    if (childNode != null)
                    {
                        // Appended at the end, so a newly added column becomes the last in
                        // Selected.
                        childNode.AppendChild(remNode);
                    }
                }                
                doc.Save(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return false;
            
        }
        /// <summary>
        /// Moves a column from Selected back to the end of Available and saves. It returns false
        /// when the id is not in Selected or no Selected element exists.
        /// </summary>
        public bool RemoveColInSelectionNode(imProfileAttributeID attrid)
        {
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
                string strVal = iVal.ToString();
                string xPath = "//Columns//Selected//property[@attributeid=";
                xPath += strVal;
                xPath += "]";
                XmlNode remNode = doc.SelectSingleNode(xPath);
                if (remNode != null)
                {
                    xPath = "/" + this.strXMLSection + "//";
                    xPath += _SelString;
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    XmlNode childNode = nodeList.Item(0);
                    if (childNode != null)
                    {
                        // Detaching first lets the same node object be appended to Available.
                        childNode.RemoveChild(remNode);
                    }
                    else
                        return false;
                }
                else
                    return false;

                {
                    xPath = "/" + this.strXMLSection + "//";
                    xPath += _AvString;
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    XmlNode childNode = nodeList.Item(0);
                    if (childNode != null)
                    {
                        // If no Available element exists, the column is saved as removed from
                        // Selected only.
                        childNode.AppendChild(remNode);
                    }
                }
                doc.Save(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return false;
        }

        /// <summary>
        /// Removes the property with attrid from the named section and saves. It returns true only
        /// when the node was found and removed.
        /// </summary>
        public bool RemoveGroupByColAttr(imProfileAttributeID attrid, string strNode)
        {
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
                string strVal = iVal.ToString();
                string xPath = "//Columns//";
                xPath += strNode;
                xPath += "//property[@attributeid=";
                xPath += strVal;
                xPath += "]";
                // The property must be a direct child of the first section element found by the
                // path below. Otherwise RemoveChild throws, and the catch returns false.
                XmlNode remNode = doc.SelectSingleNode(xPath);
                if (remNode != null)
                {
                    xPath = "/" + this.strXMLSection + "//";
                    xPath += strNode;
                    XmlNodeList nodeList = doc.SelectNodes(xPath);
                    XmlNode childNode = nodeList.Item(0);
                    if (childNode != null)
                    {
                        childNode.RemoveChild(remNode);
                        doc.Save(this.strXMLFilePath);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            // An id that is not in the section returns false without saving.
            return false;

        }


		/// <summary>
		/// Sets the width of a Selected column. It returns true even when the id is not found;
		/// false means only that an exception occurred.
		/// </summary>
		public bool SetWidth(imProfileAttributeID attrid, int iWidth)
		{
			try
			{
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
				string strVal = iVal.ToString();
				string xPath = "//Columns//Selected//property[@attributeid=";
				xPath += strVal;
				xPath += "]";
				XmlNode sortNode = doc.SelectSingleNode(xPath);
				if (sortNode != null)
				{
					// Index 2 is width only when the attributes are in the order the writers use:
					// attributeid, Description, width, Sort, Sorted.
					XmlAttribute attribute = sortNode.Attributes[2];
					attribute.InnerText = iWidth.ToString();
					doc.Save(this.strXMLFilePath);
				}
				// Reached both after a save and when the id was not found.
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;						
		}

		/// <summary>
		/// Sets the ascending flag of a Selected column and marks it as sorted. Like SetWidth, it
		/// returns true when the id is absent.
		/// </summary>
		public bool SortColumnAttr(imProfileAttributeID attrid, bool bAsc)
		{
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
				string strVal = iVal.ToString();
				string xPath = "//Columns//Selected//property[@attributeid=";
				xPath += strVal;
				xPath += "]";
				XmlNode sortNode = doc.SelectSingleNode(xPath);
				if (sortNode != null)
				{
					string strAscVal;
					if (bAsc)
						strAscVal = "1";
					else
						strAscVal = "0";

					// Index 3 is the Sort attribute in the written order, and it holds the
					// ascending flag as "1" or "0".
					XmlAttribute attribute = sortNode.Attributes[3];
					attribute.InnerText = strAscVal;

					// Index 4 is Sorted, which is always set to "1" here, whatever direction was
					// chosen.
					attribute = sortNode.Attributes[4];
					attribute.InnerText = "1";
					doc.Save(this.strXMLFilePath);
				}
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;			
		}

		/// <summary>
		/// Sets only the Sorted flag at index 4 and leaves the direction untouched.
		/// </summary>
		public bool SetSortedColumnAttr(imProfileAttributeID attrid, bool bSortCol)
		{
            try
            {
                doc.Load(this.strXMLFilePath);
                int iVal = (int)attrid;
				string strVal = iVal.ToString();
				string xPath = "//Columns//Selected//property[@attributeid=";
				xPath += strVal;
				xPath += "]";
				XmlNode sortNode = doc.SelectSingleNode(xPath);
				if (sortNode != null)
				{
					string strAscVal;
					if (bSortCol)
						strAscVal = "1";
					else
						strAscVal = "0";
					// Relies on the same attribute order as SortColumnAttr.
					XmlAttribute attribute = sortNode.Attributes[4];
					attribute.InnerText = strAscVal;
					doc.Save(this.strXMLFilePath);
				}
				return true;
			}
			catch(Exception ex) 
			{
                string exM = ex.Message.ToString();
			}
			return false;
		}

		/// <summary>
		/// Reads the MaxRows value under MinerSettings. It returns 0 if the file cannot load, the
		/// node is missing (the InnerText access throws) or the text is not a base-10 integer.
		/// </summary>
		public int GetMaxRows()
		{
			int iMaxRows= 0;
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode maxRowsNode = doc.SelectSingleNode("//MinerSettings/MaxRows");
				// With text "500" the result is 500; with "" Convert throws, and the method
				// returns 0.
				iMaxRows = Convert.ToInt32(maxRowsNode.InnerText,10);
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return iMaxRows;
		}

		/// <summary>
		/// Same pattern as GetMaxRows for the AutostartSeconds node, with 0 on any failure.
		/// </summary>
		public int GetAutostartSeconds()
		{
			int iAutostartSeconds = 0;
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode autostartNode = doc.SelectSingleNode("//MinerSettings/AutostartSeconds");
				iAutostartSeconds = Convert.ToInt32(autostartNode.InnerText,10);
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return iAutostartSeconds;
		}

		/// <summary>
		/// The return value tells whether the node was read, and the out value holds the flag. A
		/// missing node throws inside the try and gives false with bEnable false.
		/// </summary>
		public bool GetAutoStartEnabled(out bool bEnable)
		{
			bool bTempEnable = false;
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode autoStartNode = doc.SelectSingleNode("//MinerSettings/AutoStartEnabled");
				// Only "1" enables. Any other text, including "true", gives false while the method
				// still returns true.
				if (autoStartNode.InnerText == "1")
					bTempEnable = true;
				else
					bTempEnable = false;
				bEnable = bTempEnable;
				return true;
			}
			catch(Exception ex)
			{
				string exceptionString = ex.Message.ToString();
			}
			// Makes sure the out parameter is assigned on the failure path.
			bEnable = bTempEnable;
			return false;
		}
        /// <summary>
        /// Returns true when the file already loads. Otherwise it creates the file, or empties the
        /// existing one, writes an empty Columns root, loads it and returns false. Errors while
        /// rebuilding are not caught and reach the caller.
        /// </summary>
        public bool CreateDefaultXmlIfNotExists()
        {
            try
            {
                // Any load failure, such as a missing file or invalid XML, goes to the rebuild
                // below.
                doc.Load(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                // Both branches produce the same content; they differ only in whether the file is
                // created or truncated.
                FileInfo fInfo = new FileInfo(this.strXMLFilePath);
                if (!fInfo.Exists)
                {
                    FileStream fs = fInfo.Create();
                    fs.Close();
                    XmlTextWriter textWriter = new XmlTextWriter(this.strXMLFilePath, null);
                    textWriter.WriteStartDocument();                  
                    textWriter.WriteStartElement(this.strXMLSection);
                    textWriter.WriteEndElement();
                    textWriter.Close();
                    doc.Load(this.strXMLFilePath);
                    string strEx = ex.Message.ToString();
                    return false;
                }
                else
                {
                    // Existing but unreadable content is discarded, so a damaged settings file is
                    // replaced by an empty one.
                    FileStream filestreamTruncate = fInfo.Open(FileMode.Truncate);
                    if (filestreamTruncate != null)
                    {
                        filestreamTruncate.Close();
                    }
                    XmlTextWriter textWriter = new XmlTextWriter(this.strXMLFilePath, null);
                    textWriter.WriteStartDocument();
                    textWriter.WriteStartElement(this.strXMLSection);
                    textWriter.WriteEndElement();
                    textWriter.Close();
                    doc.Load(this.strXMLFilePath);
                    return false;
                }
            }
        }
		/// <summary>
		/// Writes the MaxRows value under the root element and saves. The file is built with a
		/// MinerSettings root only when it was missing or unreadable.
		/// </summary>
		public bool WriteMaxRows(int iRows)
		{
			try
			{
				// If the file loads with another root, the new node goes under that root, and the
				// //MinerSettings/MaxRows lookups will not find it.
				CreateXMLDocumentIfNecessary ("MinerSettings");
                XmlNode maxRowsNode = doc.SelectSingleNode("//MinerSettings/MaxRows");
				// The node is created once and reused on later writes, so repeated calls overwrite
				// the value instead of adding elements.
				if (maxRowsNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "MaxRows", "");
					maxRowsNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
				maxRowsNode.InnerText = iRows.ToString();
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;
		}
		/// <summary>
		/// Same create-or-update pattern as WriteMaxRows for the AutostartSeconds node.
		/// </summary>
		public bool WriteAutostartSeconds(int iAutostartSeconds)
		{
			try
			{
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode autostartNode = doc.SelectSingleNode("//MinerSettings/AutostartSeconds");
				if (autostartNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "AutostartSeconds", "");
					autostartNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
                autostartNode.InnerText = iAutostartSeconds.ToString();
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;
		}

		/// <summary>
		/// Stores the flag as "1" or "0", the form GetAutoStartEnabled reads back.
		/// </summary>
		public bool WriteAutoStartEnabled(bool bAutoStartEnabled)
		{
			try
			{
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode autoStartNode = doc.SelectSingleNode("//MinerSettings/AutoStartEnabled");
				if (autoStartNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "AutoStartEnabled", "");
					autoStartNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
				if (bAutoStartEnabled)
					autoStartNode.InnerText = "1";
				else
					autoStartNode.InnerText = "0";
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;		
		}

		/// <summary>
		/// Reads the X and Y attributes of the FormLocation node. It returns false with the point
		/// gathered so far when the node is missing or a value fails to parse. For example, X="10"
		/// and Y="abc" give (10,0) and false; a missing attribute stays 0 and still returns true.
		/// </summary>
		public bool GetFormLocation(out Point _frmLocation)
		{
			Point tempLoc = new Point();
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode frmLocNode = doc.SelectSingleNode("//MinerSettings/FormLocation");
				if (frmLocNode!= null )
				{
					XmlAttributeCollection attrColl = frmLocNode.Attributes;
					// Attributes are matched by exact name, so "x" in lowercase is ignored.
					for (int j = 0; j < attrColl.Count; j++)
					{
						string name = attrColl[j].Name;
						if (name == "X")
						{
							tempLoc.X = Convert.ToInt32(attrColl[j].Value,10);
						}
						if (name == "Y")
						{
							tempLoc.Y = Convert.ToInt32(attrColl[j].Value,10);
						}
					}
				}
				else
				{
					_frmLocation = tempLoc;
					return false;
				}
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
				// tempLoc may already hold a parsed X at this point, and that partial value is
				// returned.
				_frmLocation = tempLoc;
				return false;
			}
			_frmLocation = tempLoc;
			return true;				
		}

		/// <summary>
		/// Same pattern as GetFormLocation for the Width and Height attributes of FormSize,
		/// including partial results when parsing fails.
		/// </summary>
		public bool GetFormSize(out Size _frmSize)
		{
			Size tempFrmSize = new Size();
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode frmSizeNode = doc.SelectSingleNode("//MinerSettings/FormSize");
				if (frmSizeNode!= null )
				{
					XmlAttributeCollection attrColl = frmSizeNode.Attributes;
					for (int j = 0; j < attrColl.Count; j++)
					{
						string name = attrColl[j].Name;
						if (name == "Width")
						{
							tempFrmSize.Width = Convert.ToInt32(attrColl[j].Value,10);
						}
						if (name == "Height")
						{
							tempFrmSize.Height = Convert.ToInt32(attrColl[j].Value,10);
						}
					}
				}
				else
				{
					_frmSize = tempFrmSize;
					return false;
				}
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
				_frmSize = tempFrmSize;
				return false;
			}
			_frmSize = tempFrmSize;
			return true;				
		}
			
		/// <summary>
		/// Returns true whenever a FormState node exists. Text other than the three names matched
		/// below leaves Normal and still returns true.
		/// </summary>
		public bool GetFormState(out FormWindowState _fState)
		{
			FormWindowState tempFormState = FormWindowState.Normal;
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode frmStateNode = doc.SelectSingleNode("//MinerSettings/FormState");
				if (frmStateNode!= null )
				{
					// The compared names are the strings FormWindowState.ToString() produces,
					// which is what WriteFormState stores.
					if (frmStateNode.InnerText == "Normal")
						tempFormState = FormWindowState.Normal;
					if (frmStateNode.InnerText == "Minimized")
						tempFormState = FormWindowState.Minimized;
					if (frmStateNode.InnerText == "Maximized")
						tempFormState = FormWindowState.Maximized;
				}
				else
				{
					_fState = tempFormState;
					return false;
				}
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
				_fState=tempFormState;
				return false;
			}
			_fState = tempFormState;
			return true;
		}
		/// <summary>
		/// Maps QuickViewPosition text to a DockStyle and returns true on a match. Unknown text, a
		/// missing node (the InnerText access throws) or a failed load all return false with None.
		/// </summary>
		public bool GetQuickViewPosition(out DockStyle vOutPos)
		{
			DockStyle vPosition = DockStyle.None;
			try
			{
                doc.Load(this.strXMLFilePath);
                XmlNode quickViewPosNode = doc.SelectSingleNode("//MinerSettings/QuickViewPosition");				
				// The names match DockStyle.ToString() output, which WriteQuickViewPosition
				// stores, and the comparison is case-sensitive.
				if (quickViewPosNode.InnerText == "Right")
				{
					vPosition = DockStyle.Right;
					vOutPos = vPosition;
					return true;
				}
				if (quickViewPosNode.InnerText == "Left")
				{
					vPosition = DockStyle.Left;
					vOutPos = vPosition;
					return true;
				}				
				if (quickViewPosNode.InnerText == "Bottom")
				{
					vPosition = DockStyle.Bottom;
					vOutPos = vPosition;
					return true;
				}
				if (quickViewPosNode.InnerText == "Fill")
				{
					vPosition = DockStyle.Fill;
					vOutPos = vPosition;
					return true;
				}
				if (quickViewPosNode.InnerText == "None")
				{
					vPosition = DockStyle.None;
					vOutPos = vPosition;
					return true;
				}
				if (quickViewPosNode.InnerText == "Top")
				{
					vPosition = DockStyle.Top;
					vOutPos = vPosition;
					return true;
				}
			}
			catch (Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			// Reached when no name matched or an exception was caught.
			vOutPos = vPosition;
			return false;
		}
		/// <summary>
		/// Stores the enum name, for example "Left", so GetQuickViewPosition can match it exactly.
		/// </summary>
		public bool WriteQuickViewPosition(DockStyle vPosition)
		{
			try
			{
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode viewPositionNode = doc.SelectSingleNode("//MinerSettings/QuickViewPosition");
				if (viewPositionNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "QuickViewPosition", "");
					viewPositionNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
				// A value that is not one of the six names checked by the reader is written, but
				// reads back as false with None.
				viewPositionNode.InnerText = vPosition.ToString();
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;			
		}

		/// <summary>
		/// Writes Width and Height attributes to the FormSize node, creating the node under the
		/// root if needed.
		/// </summary>
		public bool WriteFormSize(Size _frmSize)
		{
			try
			{
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode frmSizeNode = doc.SelectSingleNode("//MinerSettings/FormSize");
				if (frmSizeNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "FormSize", "");
					frmSizeNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
				// XmlAttributeCollection.Append removes an existing attribute with the same name
				// before adding the new one, so repeated writes keep one Width and one Height.
				XmlAttribute attrib = doc.CreateAttribute("Width");
				int iVal = _frmSize.Width;
				string strAttrVal = iVal.ToString();
				attrib.Value=strAttrVal;
				frmSizeNode.Attributes.Append(attrib);
   
				attrib = doc.CreateAttribute("Height");
				iVal = _frmSize.Height;
				strAttrVal = iVal.ToString();
				attrib.Value=strAttrVal;
				frmSizeNode.Attributes.Append(attrib);
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;
		}

		/// <summary>
		/// Same pattern as WriteFormSize, using X and Y attributes on FormLocation.
		/// </summary>
		public bool WriteFormLocation(Point _frmLocation)
		{
			try
			{
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode frmLocNode = doc.SelectSingleNode("//MinerSettings/FormLocation");
				if (frmLocNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "FormLocation", "");
					frmLocNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
				XmlAttribute attrib = doc.CreateAttribute("X");
				int iVal = _frmLocation.X;
				string strAttrVal = iVal.ToString();
				attrib.Value=strAttrVal;
				frmLocNode.Attributes.Append(attrib);
   
				attrib = doc.CreateAttribute("Y");
				iVal = _frmLocation.Y;
				strAttrVal = iVal.ToString();
				attrib.Value=strAttrVal;
				frmLocNode.Attributes.Append(attrib);
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;			
		}

		/// <summary>
		/// Stores the state name, for example "Maximized", which GetFormState compares against.
		/// </summary>
		public bool WriteFormState(FormWindowState fState)
		{
			try
			{
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode frmStateNode = doc.SelectSingleNode("//MinerSettings/FormState");
				if (frmStateNode == null)
				{
					XmlNode Ranga3 = doc.CreateNode("element", "FormState", "");
					frmStateNode = doc.DocumentElement.AppendChild(Ranga3); 
				}
				frmStateNode.InnerText = fState.ToString();
				doc.Save(this.strXMLFilePath);
				return true;
			}
			catch(Exception ex)
			{
                string exM = ex.Message.ToString();
			}
			return false;
		}
        /// <summary>
        /// Builds a Font from the FontName, Style and Size attributes of the Font node. It returns
        /// true only when a font was created. A missing node, a missing attribute or a bad size
        /// leaves font null and returns false.
        /// </summary>
        public bool GetFont(out Font font)
        {
            font = null;
            try
            {
                doc.Load(this.strXMLFilePath);
                XmlNode fontNode = doc.SelectSingleNode("//MinerSettings/Font");
                if (fontNode != null)
                {
                    // Indexing a missing attribute gives null, so .Value throws, and the catch
                    // leaves font null.
                    string fontName = fontNode.Attributes["FontName"].Value;
                    FontStyle fontStyle = FontStyle.Regular;
                    int iStyle = 0;
                    // If TryParse fails, it sets iStyle to 0, which casts to FontStyle.Regular.
                    int.TryParse(fontNode.Attributes["Style"].Value, out iStyle);
                    fontStyle = (FontStyle)iStyle;

                    // Used only when the Size attribute is an empty string.
                    float fSize = 9.0f;
                    string size = fontNode.Attributes["Size"].Value;
                    if (!string.IsNullOrEmpty(size))
                    {
                        // The size is written with the current culture's ToString, so it is read
                        // back with that culture's decimal separator.
                        System.Globalization.CultureInfo MyCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
                        string DecimalSeparator = MyCulture.NumberFormat.CurrencyDecimalSeparator;
                        string pat = @"[^0-9]";
                        System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(pat);

                        // Each non-digit character becomes the currency decimal separator. With a
                        // comma separator, "10.5" becomes "10,5" and parses as 10.5 under the
                        // current culture; "9" stays 9.
                        fSize = Convert.ToSingle(r.Replace(size, DecimalSeparator));
                    }

                    font = new Font(fontName, fSize, fontStyle);
                }
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return (font != null);
        }
        /// <summary>
        /// Creates the Font node if needed, adds any missing FontName, Style or Size attribute,
        /// then sets all three and saves. The values are in the form GetFont reads.
        /// </summary>
        public bool WriteFont(Font font)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode fontNode = doc.SelectSingleNode("//MinerSettings/Font");
                if (fontNode == null)
                {
                    XmlNode Ranga3 = doc.CreateNode("element", "Font", "");
                    fontNode = doc.DocumentElement.AppendChild(Ranga3);

                }
                // Adding the attribute before setting it lets the indexer on the next line return
                // it instead of null.
                if(fontNode.Attributes["FontName"] == null)
                    fontNode.Attributes.Append(doc.CreateAttribute("FontName"));
                fontNode.Attributes["FontName"].Value = font.FontFamily.Name;
                if(fontNode.Attributes["Style"] == null)
                    fontNode.Attributes.Append(doc.CreateAttribute("Style"));
                fontNode.Attributes["Style"].Value = ((int)font.Style).ToString();
                if (fontNode.Attributes["Size"] == null)
                    fontNode.Attributes.Append(doc.CreateAttribute("Size"));
                // float.ToString uses the current culture. For example, 8.25 is written as "8,25"
                // under a comma culture, and GetFont turns the separator back before parsing.
                fontNode.Attributes["Size"].Value = font.Size.ToString();
                doc.Save(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return false;
        }

        /// <summary>
        /// Returns -1 when the AutoFit node is missing or the file cannot load. Text that is not an
        /// integer gives 0, because TryParse sets its out value to 0 on failure.
        /// </summary>
        public int GetAutoFit()
        {
            int autofit = -1;
            try
            {
                doc.Load(this.strXMLFilePath);
                XmlNode autofitNode = doc.SelectSingleNode("//MinerSettings/AutoFit");
                if (autofitNode != null)
                {
                    // "1" gives 1, and "yes" gives 0 rather than keeping -1.
                    int.TryParse(autofitNode.InnerText, out autofit);
                }
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return autofit;
        }
        /// <summary>
        /// Stores the integer as decimal text under AutoFit, creating the node under the root if it
        /// is absent.
        /// </summary>
        public bool WriteAutoFit(int enable)
        {
            try
            {
                CreateXMLDocumentIfNecessary("MinerSettings");
                XmlNode autofitNode = doc.SelectSingleNode("//MinerSettings/AutoFit");
                if (autofitNode == null)
                {
                    XmlNode Ranga3 = doc.CreateNode("element", "AutoFit", "");
                    autofitNode = doc.DocumentElement.AppendChild(Ranga3);
                }
                autofitNode.InnerText = enable.ToString();
                doc.Save(this.strXMLFilePath);
                return true;
            }
            catch (Exception ex)
            {
                string exM = ex.Message.ToString();
            }
            return false;
        }
    }
}

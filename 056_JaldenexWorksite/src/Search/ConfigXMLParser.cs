using System.Xml;
using System.IO;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// Keeps one XmlDocument per file path. WriteXMLNodesToXmlFile reloads it from disk first, but
    /// DeleteAllChildren works on whatever was last loaded and saves that back over the file.
    /// </summary>
    public class ConfigXMLParser
    {
        private string strXMLFilePath = string.Empty;
        XmlDocument doc = new XmlDocument();

        public ConfigXMLParser(string xmlFilePath)
        {
            strXMLFilePath = xmlFilePath;
            // With no resolver, loading never fetches external DTDs or entities that the settings
            // file refers to.
            doc.XmlResolver = null;
        }

        /// <summary>
        /// Clears the first element with this tag name anywhere in the document, attributes
        /// included. If the tag is absent, the file is left untouched. Every failure is swallowed.
        /// </summary>
        public void DeleteAllChildren(string sectionName)
        {
            XmlNode thisSectionNode;
            try
            {
                XmlNodeList existingSectionNodes = doc.GetElementsByTagName(sectionName);

                if (existingSectionNodes.Count == 0)
                {
                    return;
                }
                thisSectionNode = existingSectionNodes.Item(0);
                // RemoveAll drops the attributes as well as the children, so the section keeps
                // only its name.
                thisSectionNode.RemoveAll();
                doc.Save(strXMLFilePath);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Appends one element with text and attributes to the named section. The section is
        /// created under the root if it is missing. Each call adds a new element, so duplicates
        /// pile up rather than replacing earlier ones.
        /// </summary>
        public void WriteXMLNodesToXmlFile(string sectionName, string elementName, string nodeText,
            string[] attributeNames, string[] attributeValues, int numberofAttributes)
        {
            try
            {
                CreateXMLDocumentIfNecessary();

                // The descendant axis matches the section at any depth below Configuration, and
                // only the first match is used.
                string xpath = @"/Configuration//";
                xpath += sectionName;

                XmlNode thisSectionNode = null;

                try
                {
                    XmlNodeList existingSectionNodes = doc.SelectNodes(xpath);

                    if (existingSectionNodes.Count == 0)
                    {
                        //section node does not exist, create new
                        XmlNode newSectionNode = doc.CreateNode(XmlNodeType.Element, sectionName, "");
                        // The file is saved here and again after the element is appended. If the
                        // second save fails, the empty section stays on disk.
                        thisSectionNode = doc.DocumentElement.AppendChild(newSectionNode);
                        doc.Save(strXMLFilePath);
                    }
                    else
                    {
                        thisSectionNode = existingSectionNodes[0];
                    }
                }
                catch { }

                XmlNode node = doc.CreateNode(XmlNodeType.Element, elementName, "");
                node.InnerText = nodeText;

                if (attributeNames != null && attributeNames.GetLength(0) > 0)
                {
                    // numberofAttributes, not the array length, bounds the loop. A count larger
                    // than either array throws, the outer catch swallows it, and nothing is saved.
                    for (int i = 0; i < numberofAttributes; i++)
                    {
                        XmlAttribute xmlAttribute = doc.CreateAttribute(attributeNames[i]);
                        xmlAttribute.Value = attributeValues[i];
                        node.Attributes.Append(xmlAttribute);
                    }
                }

                // If the section lookup failed, thisSectionNode is still null here. The throw
                // lands in the outer catch and the element is silently dropped.
                thisSectionNode.AppendChild(node);
                doc.Save(strXMLFilePath);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads the file. If it is missing, or it exists but will not parse, the file is rewritten
        /// as an empty Configuration root. Any earlier settings in an unreadable file are lost.
        /// </summary>
        private void CreateXMLDocumentIfNecessary()
        {
            try
            {
                doc.Load(strXMLFilePath);
            }
            catch
            {
                FileInfo file = new FileInfo(strXMLFilePath);

                if (!file.Exists)
                {
                    file.Create().Close();
                    XmlTextWriter xmlWriter = new XmlTextWriter(strXMLFilePath, null);
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("Configuration");
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    doc.Load(strXMLFilePath);
                }
                else
                {
                    //Truncate it
                    FileStream fs = file.Open(FileMode.Truncate);
                    if (fs != null)
                    {
                        fs.Close();
                    }
                    XmlTextWriter xmlWriter = new XmlTextWriter(strXMLFilePath, null);
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("Configuration");
                    xmlWriter.WriteEndElement();
                    xmlWriter.Close();

                    doc.Load(strXMLFilePath);
                }
            }
        }

        /// <summary>
        /// Returns the children of the first matching section. Returns null when the section is
        /// missing or the file cannot be read, so callers must check for null.
        /// </summary>
        public XmlNodeList ReadChildNodesFromXmlFile(string sectionName)
        {
            XmlNodeList childnodes = null;
            try
            {
                doc.Load(strXMLFilePath);

                string xpath = @"/Configuration//";
                xpath += sectionName;

                XmlNodeList nodes = doc.SelectNodes(xpath);
                if (nodes.Count == 0)
                {
                    return childnodes;
                }

                childnodes = nodes.Item(0).ChildNodes;
            }
            catch
            {
            }
            return childnodes;
        }
    }
}

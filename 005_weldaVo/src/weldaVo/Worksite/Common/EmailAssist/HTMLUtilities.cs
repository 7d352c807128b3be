/*
 * Reduces a parsed HTML note to text by following its node tree down to a single leaf.
 */
using System;
using System.Xml;

namespace weldaVo.Worksite.Common.EmailAssist
{
    /// <summary>
    /// Summary description for HTMLUtilities.
    /// </summary>
    public class HTMLUtilities
    {
        public HTMLUtilities()
        {

        }

        /// <summary>
        /// Parses the html note and returns the stripped text.
        /// </summary>
        public static string StripNoteHTML(System.Xml.XmlNode xmlNode)
        {
            // Descends while a node has exactly one child; e.g. <div><p>Hi</p></div> reaches the
            // text node Hi and returns Hi<br />\r\n.
            while( xmlNode.ChildNodes.Count == 1 )
            {
                xmlNode = xmlNode.LastChild;
            }

            if( xmlNode.LastChild != null)
            {
                // There is more than one child node..
                StripNoteHTML( xmlNode.LastChild );
            }
            else
            {
                // A leaf element or whitespace-only text gives an empty string. A node with
                // several children yields its InnerXml.
                if( xmlNode.NodeType == System.Xml.XmlNodeType.Element)
                {
                    return string.Empty;
                }
                else
                {
                    if( xmlNode.OuterXml.Trim().Replace("\n","").Length == 0 )
                        return string.Empty;
                    else
                       return xmlNode.OuterXml + "<br />\r\n";	
                }
                
            }

            if( xmlNode.InnerXml != null )
                return xmlNode.InnerXml;
            else
                return string.Empty;
        }
    }
}

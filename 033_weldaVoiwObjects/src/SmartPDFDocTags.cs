/*
 * Keeps a set of mailed-file property records as child elements under an "im" XML root, built from
 * an XML string by Create and written back by ToString. Add serializes a record with its ToXml and
 * appends it. Tags, FindMatch and RemoveAllMatches each re-read every child through
 * WMailFileProperties.FromXml and skip children that do not parse. Matching is by the domain of
 * the sender email, through IsEmailDomainMatched.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;

namespace weldaVo.iwObjects
{
    public class SmartPDFDocTags
    {
        public const string RootName = "im";
        private static XNamespace ns = "http://www.weldavo.com/work/xmlschema";

        private XElement root = new XElement(RootName);

        /// <summary>
        /// Private, so instances come only from Create; every path there ends with an "im" root,
        /// possibly empty.
        /// </summary>
        private SmartPDFDocTags() {}

        /// <summary>
        /// Null or empty input, unparsable XML, or a root whose local name is not "im" all give an
        /// empty collection instead of an exception.
        /// </summary>
        public static SmartPDFDocTags Create(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return new SmartPDFDocTags();
            }

            try
            {
                var temp = XElement.Parse(xml);
                // The comparison ignores case, so a root named "IM" is accepted as is.
                if (string.Compare(temp.Name.LocalName, RootName, true) == 0)
                {
                    return new SmartPDFDocTags {root = temp};
                }
            }
            catch (Exception ex)
            {
                Log.PublishException(ExceptionType.ApplicationExc, ex, "SmartPDFDocTags:Create()");
            }

            return new SmartPDFDocTags();
        }

        public IEnumerable<IWMailFileProperties> Tags
        {
            get
            {
                // A new list is built on each read, so adding to or removing from the result does
                // not change the XML.
                List<IWMailFileProperties> xmlList = new List<IWMailFileProperties>();

                foreach (XElement element in root.Elements())
                {
                    var tag = WMailFileProperties.FromXml(element.ToString());
                    if (tag != null)
                    {
                        xmlList.Add(tag);
                    }
                }

                return xmlList;
            }
        }

        public bool Add(IWMailFileProperties tag)
        {
            if (null == tag)
            {
                throw new ArgumentNullException("tag");
            }

            try
            {
                // The record's XML text is parsed back into an element so that it can sit as a
                // child of the root; a parse failure is logged and reported as false.
                var tags = XElement.Parse(tag.ToXml());
                root?.Add(tags);
            }
            catch (Exception ex)
            {
                Log.PublishException(ExceptionType.ApplicationExc, ex, "SmartPDFDocTags:Add()");
                return false;
            }

            return true;
        }

        public void RemoveAllMatches(IWMailFileProperties tag)
        {
            // Matches are gathered first and removed after the loop, because removing elements
            // while Elements() is still being enumerated would stop or disturb that enumeration.
            var matchedTags = new ArrayList();

            foreach (XElement element in root.Elements())
            {
                var docTag = WMailFileProperties.FromXml(element.ToString());

                // The argument's own address supplies one domain and each stored record's
                // SenderEmail supplies the other, so every stored record from the same domain is
                // removed.
                if (docTag != null && tag.IsEmailDomainMatched(docTag.SenderEmail))
                {
                    matchedTags.Add(element);
                }
            }

            foreach (var tagNode in matchedTags)
            {
                ((XElement)tagNode).Remove();
            }
        }

        public bool FindMatch(IWMailFileProperties tag)
        {
            foreach (XElement element in root.Elements())
            {
                IWMailFileProperties t = WMailFileProperties.FromXml(element.ToString());

                if (t != null && tag.IsEmailDomainMatched(t.SenderEmail))
                {
                    return true;
                }
            }

            return false;
        }

        public override string ToString()
        {
            // An empty root gives an empty string, which Create in turn reads back as an empty
            // collection.
            return root.HasElements ? root?.ToString() : string.Empty;
        }
    }
}

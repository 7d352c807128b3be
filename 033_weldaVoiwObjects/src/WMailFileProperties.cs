/*
 * Turns one mailed-file record (document id, sender id, sender email, last-modified time and
 * database) into a "properties" XML element and reads it back. FromXml accepts a record only when
 * all four text fields are present. For the older form, which lacks a database element, it looks
 * the document up by id and fills in the database from it. Otherwise it logs the input and returns
 * null. IsEmailDomainMatched compares the host parts of two addresses.
 */
using System;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Runtime.InteropServices;
using weldaVo.IWInterfaces;
using weldaVo.Utilities;
using System.Net.Mail;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// Filing record for one mailed document, written to and read from a "properties" element in
    /// the weldavo work schema namespace.
    /// </summary>
    [ProgId("weldaVo.iwObjects.WMailFileProperties")]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B0F333DB-B0A6-4BC8-94F5-702FB01CA592")]
    [ComVisible(true)]
    public class WMailFileProperties : IWMailFileProperties
    {
        public WMailFileProperties()
        {
            // An unset time is written as DateTime.MinValue in round-trip format.
            LastModified = DateTime.MinValue;
        }

        public string DocumentId { get; set; }
        public string SenderId { get; set; }
        public string SenderEmail { get; set; }
        public DateTime LastModified { get; set; }
        public string Database { get; set; }

        public string ToXml()
        {
            
            var sb = new StringBuilder();

            var settings = new XmlWriterSettings
            {
                Encoding = Encoding.UTF8
            };

            using (var xmlWriter = XmlWriter.Create(sb, settings))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("properties", "http://www.weldavo.com/work/xmlschema");

                xmlWriter.WriteElementString("documentid", DocumentId);
                xmlWriter.WriteElementString("senderid", SenderId);
                xmlWriter.WriteElementString("senderemail", SenderEmail);
                // The "o" round-trip format keeps the full precision and the kind, and
                // DateTime.Parse in FromXml reads it back.
                xmlWriter.WriteElementString("lastmodified", LastModified.ToString("o"));
                xmlWriter.WriteElementString("database", Database);

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }

            return sb.ToString();
        }

        public static IWMailFileProperties FromXml(string xml)
        {
            IWMailFileProperties mailFile = null;
            try
            {
                // Descendants searches at any depth, so the properties element may be wrapped
                // inside other elements; only the first one found is used.
                var root = XDocument.Parse(xml).Descendants(XName.Get("properties", "http://www.weldavo.com/work/xmlschema")).FirstOrDefault();

                if (root == null)
                {
                    return mailFile;
                }

                var properties = new WMailFileProperties();

                // Counts the four text fields, not lastmodified; an element that is present but
                // empty still counts, and a repeated element counts again, so this is a count of
                // elements seen rather than of distinct fields.
                var ntListed = 0;

                foreach (var node in root.Elements())
                {
                    switch (node.Name.LocalName)
                    {
                        case "documentid":
                            ++ntListed;
                            properties.DocumentId = node.Value;
                            break;
                        case "senderid":
                            ++ntListed;
                            properties.SenderId = node.Value;
                            break;
                        case "senderemail":
                            ++ntListed;
                            properties.SenderEmail = node.Value;
                            break;

                        case "database":
                            ++ntListed;
                            properties.Database = node.Value;
                            break;

                        case "lastmodified":
                            // A value that DateTime.Parse cannot read throws, which the catch
                            // below turns into a null result.
                            properties.LastModified = DateTime.Parse(node.Value);
                            break;
                        default:
                            break; //do nothing
                    } //end of switch
                } //end of node loop

                // For example, documentid, senderid, senderemail and database together give 4 and
                // the record is accepted whether or not lastmodified is present.
                if (ntListed == 4) //handle all node # requirement
                {
                    mailFile = properties;
                }
                else if (ntListed == 3 && string.IsNullOrEmpty(properties.Database)) //handle legacy xml (without database listed)
                {
                    var internalUtil = new InternalUtil();
                    // Legacy path: the database is taken from the document looked up by its id; if
                    // that lookup yields no database, the record is rejected.
                    var document = new WPartialDocument(properties.DocumentId, null, null);
                    if (document != null && !string.IsNullOrEmpty(document.Database))
                    {
                        properties.Database = document.Database;
                        mailFile = properties;
                    }
                    else
                    {
                        Log.Error($"invalid mailed file properties xml: {xml}");
                    }
                }
                else
                {
                    Log.Error($"invalid mailed file properties xml: {xml}");
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the legacy lookup, is logged and gives null.
                Log.PublishException(ExceptionType.ExceptionFatalNoRetry, ex, "WMailFileProperties::FromXml");
            }

            return mailFile;
        }

        /// <summary>
        /// MailAddress throws for a null, empty or malformed address, so such input surfaces to the
        /// caller as an exception, not as false.
        /// </summary>
        public bool IsEmailDomainMatched(string matchingEmail)
        {
            MailAddress ma1 = new MailAddress(this.SenderEmail);
            MailAddress ma2 = new MailAddress(matchingEmail);

            if (string.IsNullOrWhiteSpace(ma1.Host) || string.IsNullOrWhiteSpace(ma2.Host))
            {
                return false;
            }

            if (0 != string.Compare(ma1.Host, ma2.Host, true))
            {
                return false;
            }

            return true;
        }
    }
}

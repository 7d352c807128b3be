// Own type of Lorrono.API.Export, written from its callers (XMLConfigInfo of HtmlExport and XmlExport).
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>
    /// One XML configuration entry: element, parameter name and numeric value. Sent to the engine
    /// as this record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class XMLConfigSet
    {
        [MarshalAs(UnmanagedType.LPStr)]
        private string m_element;
        [MarshalAs(UnmanagedType.LPStr)]
        private string m_paramName;
        private int m_paramValue;

        public XMLConfigSet(string element, string paramName, int paramValue)
        {
            m_element = element;
            m_paramName = paramName;
            m_paramValue = paramValue;
        }

        public string Element { get { return m_element; } }
        public string ParamName { get { return m_paramName; } }
        public int ParamValue { get { return m_paramValue; } }
    }
}

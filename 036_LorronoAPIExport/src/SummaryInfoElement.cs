// Own type of Lorrono.API.Export, written from its callers (GetSummaryInfo).
using System;

namespace Lorrono.API.Export
{
    /// <summary>
    /// One item of summary information. Data is the text form; the typed members hold the value
    /// for the matching SumInfoType.
    /// </summary>
    public class SummaryInfoElement
    {
        public bool IsValid { get; set; }
        public SummaryInfoType SumInfoType { get; set; }
        public string ElementName { get; set; }
        public string Data { get; set; }
        public byte[] DataByteArray { get; set; }
        public int DataInt4 { get; set; }
        public DateTime DataDateTime { get; set; }
        public bool DataBool { get; set; }
        public double DataIEEE8 { get; set; }
    }
}

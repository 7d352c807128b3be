// Own types of Lorrono.API.Export, written from their caller (Extract.ExtractGetSubFileMetadata).
using System;
using System.Collections.Generic;

namespace Lorrono.API.Export
{
    /// <summary>The metadata elements read from one sub-file.</summary>
    public class ExtractSubFileMetadata
    {
        private List<MetadataInfo> m_metaInfos = new List<MetadataInfo>();

        public uint InfoFlag { get; set; }

        public List<MetadataInfo> MetaInfos
        {
            get { return m_metaInfos; }
        }

        internal void AddMetaInfo(MetadataInfo info)
        {
            m_metaInfos.Add(info);
        }
    }

    /// <summary>One metadata element; Data is its text form, the typed members hold the value.</summary>
    public class MetadataInfo
    {
        internal MetadataInfo(byte[] rawData, int dataID, string name, string data, MetadataType dataType, bool isValid,
            bool boolData, int intData, DateTime dateTimeData, float floatData, double doubleData)
        {
            RawData = rawData;
            DataID = dataID;
            Name = name;
            Data = data;
            DataType = dataType;
            IsValid = isValid;
            BoolData = boolData;
            IntData = intData;
            DateTimeData = dateTimeData;
            FloatData = floatData;
            DoubleData = doubleData;
        }

        public byte[] RawData { get; private set; }
        public int DataID { get; private set; }
        public string Name { get; private set; }
        public string Data { get; private set; }
        public MetadataType DataType { get; private set; }
        public bool IsValid { get; private set; }
        public bool BoolData { get; private set; }
        public int IntData { get; private set; }
        public DateTime DateTimeData { get; private set; }
        public float FloatData { get; private set; }
        public double DoubleData { get; private set; }
    }
}

// Own type of Lorrono.API.Export, written from its caller (Extract.ExtractGetSubFileInfo).
using System;

namespace Lorrono.API.Export
{
    /// <summary>One sub-file of an opened document.</summary>
    public class ExtractSubFileInfo
    {
        private string m_fileName;
        private int m_subFileType;
        private long m_subFileSize;
        private uint m_infoFlag;
        private Charset m_charset;
        private int m_isMSBLSB;
        private long m_fileTime;
        private int m_parentIndex;
        private int[] m_childIndexArray;

        internal ExtractSubFileInfo(string fileName, int subFileType, long subFileSize, uint infoFlag, Charset charset,
            int isMSBLSB, long fileTime, int parentIndex, int[] childIndexArray)
        {
            m_fileName = fileName;
            m_subFileType = subFileType;
            m_subFileSize = subFileSize;
            m_infoFlag = infoFlag;
            m_charset = charset;
            m_isMSBLSB = isMSBLSB;
            m_fileTime = fileTime;
            m_parentIndex = parentIndex;
            m_childIndexArray = childIndexArray;
        }

        public string FileName { get { return m_fileName; } }
        public int SubFileType { get { return m_subFileType; } }
        public long SubFileSize { get { return m_subFileSize; } }
        public uint InfoFlag { get { return m_infoFlag; } }
        public Charset Charset { get { return m_charset; } }
        /// <summary>Same mapping as the configs: the engine's isMSBLSB 0 means little-endian.</summary>
        public bool LittleEndian { get { return m_isMSBLSB == 0; } }
        /// <summary>Windows FILETIME of the sub-file, 0 when unknown.</summary>
        public long FileTime { get { return m_fileTime; } }
        /// <summary>Index of the containing sub-file, -1 for a top-level one.</summary>
        public int ParentIndex { get { return m_parentIndex; } }
        public int[] ChildIndexArray { get { return m_childIndexArray; } }
    }
}

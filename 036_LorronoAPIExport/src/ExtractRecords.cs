// Native records of Lorrono.API.Export's Extract calls; layouts shared with stubs/ExportEngine/kvxtract.c.
using System;
using System.Runtime.InteropServices;

namespace Lorrono.API.Export
{
    /// <summary>fpOpenFile argument: a file path or an input stream, plus credentials.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct KVOpenFileArg
    {
        internal IntPtr cred;
        internal IntPtr stream;
        internal IntPtr filePath;
        internal IntPtr extractDir;
        internal int openFlag;
    }

    /// <summary>fpGetMainFileInfo result, owned by the engine.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVSubFileInfoRec
    {
        internal IntPtr subFileName;
        internal int subFileType;
        internal long subFileSize;
        internal uint infoFlag;
        internal Charset charset;
        internal int isMSBLSB;
        internal long fileTime;
        internal int parentIndex;
        internal int childCount;
        internal IntPtr childArray;
    }

    /// <summary>fpExtractSubFile argument.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct KVExtractSubFileArgRec
    {
        internal int index;
        internal IntPtr filePath;
        internal IntPtr extractDir;
        internal int extractionFlag;
        internal Charset srcCharset;
        internal Charset trgCharset;
        internal int isMSBLSB;
        internal IntPtr stream;
    }

    /// <summary>fpExtractSubFile result, owned by the engine.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVSubFileExtractInfoRec
    {
        internal IntPtr fileName;
        internal IntPtr filePath;
        internal uint infoFlag;
        internal DocFormatInfo docInfo = new DocFormatInfo();
    }

    /// <summary>fpGetSubFileMetaData argument: the names asked for (none: all).</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct KVGetSubFileMetaArgRec
    {
        internal int index;
        internal int metaNameCount;
        internal IntPtr metaNameArray;
        internal Charset srcCharset;
        internal Charset trgCharset;
        internal int isMSBLSB;
    }

    /// <summary>fpGetSubFileMetaData result: nElem pointers to KVMetadataElem, owned by the engine.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVSubFileMetaDataRec
    {
        internal int nElem;
        internal IntPtr ppElem;
        internal uint infoFlag;
    }

    /// <summary>One metadata element. For Int4 and Bool the value is carried in data itself.</summary>
    [StructLayout(LayoutKind.Sequential)]
    internal class KVMetadataElem
    {
        internal int dataID;
        [MarshalAs(UnmanagedType.LPStr)]
        internal string strType;
        internal MetadataType dataType;
        internal int isDataValid;
        internal int dataSize;
        internal IntPtr data;
    }
}

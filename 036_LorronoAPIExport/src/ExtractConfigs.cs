// Own types of Lorrono.API.Export, written from their callers (Extract, Export's Extract* methods).
using System.IO;

namespace Lorrono.API.Export
{
    /// <summary>Settings for opening a document for extraction (ExtractOpenDocument).</summary>
    public class ExtractOpenDocConfig
    {
        /// <summary>Where sub-files are extracted to by default (file input only).</summary>
        public string ExtractDirectory { get; set; }
        public int OpenFlag { get; set; }
        public string Password { get; set; }
        public string UserIDFile { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>Settings for extracting one sub-file (ExtractSubFile).</summary>
    public class ExtractSubFileExtractConfig
    {
        /// <summary>Directory the sub-file is written into; with FilePath null the engine names the file.</summary>
        public string ExtractDirectory { get; set; }
        /// <summary>Name (or path) to write the sub-file to.</summary>
        public string FilePath { get; set; }
        public int ExtractFlag { get; set; }
        public Charset SourceCharset { get; set; }
        public Charset TargetCharset { get; set; }
        public bool LittleEndian { get; set; } = true;
        /// <summary>When set, the sub-file is written to this stream instead of a file.</summary>
        public Stream OutputStream { get; set; }
    }

    /// <summary>Settings for reading the metadata of a sub-file (ExtractGetSubFileMetadata).</summary>
    public class ExtractSubFileMetaConfig
    {
        public Charset SourceCharset { get; set; }
        public Charset TargetCharset { get; set; }
        public bool LittleEndian { get; set; } = true;
    }
}

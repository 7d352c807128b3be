/*
 * Wraps System.IO file, directory, path, stream, reader, writer and directory-security operations
 * behind interface types. Each wrapper holds one framework object, forwards its members to that
 * object, and exposes it through Object. Instances are made through public static delegate fields,
 * so assigning a different delegate changes how every caller in the process gets these objects.
 * Wrappers hand out other wrappers: a file info opens its stream through
 * IWorkFileStream.CreateInstance, and a directory info returns arrays of new file and directory
 * wrappers. The disposable wrappers dispose the object they hold, so disposing the wrapper ends
 * the underlying stream, reader or writer.
 */
using System;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Security.AccessControl;

namespace weldaVo.Utilities
{
    /// <summary>
    /// Wraps one FileInfo. FileInfo caches its state on first access, so Exists, Length and the
    /// timestamps can be stale until Refresh is called.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IWorkFileInfo : IfIWorkFileInfo
    {
        /// <summary>
        /// Set once by the constructor. The argument is not checked, so a null FileInfo makes every
        /// member throw NullReferenceException.
        /// </summary>
        private FileInfo FileInfo { get; set; }

        public IWorkFileInfo(FileInfo fi)
        {
            this.FileInfo = fi;
        }

        /// <summary>
        /// Builds the FileInfo from a path. new FileInfo throws ArgumentNullException for null and
        /// ArgumentException for an empty path.
        /// </summary>
        public static Func<string, IfIWorkFileInfo> CreateInstance = fileName => new IWorkFileInfo(new FileInfo(fileName));

        /// <summary>
        /// Returns the same FileInfo the wrapper uses, so changes made through it show up in the
        /// wrapper's properties.
        /// </summary>
        public FileInfo Object { get { return this.FileInfo; } }

        /// <summary>
        /// Reloads the cached state from disk. Call it after the file is created, written or
        /// deleted elsewhere, before reading Exists or Length again.
        /// </summary>
        public void Refresh()
        {
            this.FileInfo.Refresh();
        }

        public bool Exists {
            get
            {
                return this.FileInfo.Exists;
            }
        }

        /// <summary>
        /// FileInfo.Length throws FileNotFoundException when the file is missing or the path names
        /// a directory.
        /// </summary>
        public long Length
        {
            get
            {
                return this.FileInfo.Length;
            }
        }

        public string DirectoryName
        {
            get
            {
                return this.FileInfo.DirectoryName;
            }
        }

        public string FullName
        {
            get
            {
                return this.FileInfo.FullName;
            }
        }
        
        /// <summary>
        /// Opens a read-only stream that shares read access. It is wrapped through
        /// IWorkFileStream.CreateInstance, so replacing that delegate changes what this returns.
        /// The caller owns the stream and must dispose it.
        /// </summary>
        public IfIWorkFileStream OpenRead()
        {
            return IWorkFileStream.CreateInstance.Invoke(this.FileInfo.OpenRead());
        }

        public FileAttributes Attributes
        {
            get
            {
                return this.FileInfo.Attributes;
            }
        }

        public string Name
        {
            get
            {
                return this.FileInfo.Name;
            }
        }

        public string Extension
        {
            get
            {
                return this.FileInfo.Extension;
            }
        }

        /// <summary>
        /// The setters in this and the next two properties write the timestamp to the file at once,
        /// and they throw if the file does not exist.
        /// </summary>
        public DateTime LastAccessTime
        {
            get
            {
                return this.FileInfo.LastAccessTime;
            }
            set
            {
                this.FileInfo.LastAccessTime = value;
            }
        }

        public DateTime LastWriteTime
        {
            get
            {
                return this.FileInfo.LastWriteTime;
            }
            set
            {
                this.FileInfo.LastWriteTime = value;
            }
        }
        public DateTime CreationTime
        {
            get
            {
                return this.FileInfo.CreationTime;
            }
            set
            {
                this.FileInfo.CreationTime = value;
            }
        }

        /// <summary>
        /// Each read builds a new wrapper around FileInfo.Directory, so two reads never return the
        /// same object.
        /// </summary>
        public IfIWorkDirectoryInfo Directory {
            get
            {
                return new IWorkDirectoryInfo(FileInfo.Directory);
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return this.FileInfo.IsReadOnly;
            }
            set {
                // Sets or clears the ReadOnly attribute on disk, not only in the cached state.
                this.FileInfo.IsReadOnly = value;
            }
        }
    }

    /// <summary>
    /// Wraps one DirectoryInfo. Like the file wrapper, its Exists value is cached until Refresh is
    /// called.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IWorkDirectoryInfo : IfIWorkDirectoryInfo
    {
        private DirectoryInfo DirectoryInfo { get; set; }
        public IWorkDirectoryInfo(DirectoryInfo di)
        {
            this.DirectoryInfo = di;
        }

        /// <summary>
        /// Builds the DirectoryInfo from a path. No disk access happens until a member is used.
        /// </summary>
        public static Func<string, IfIWorkDirectoryInfo> CreateInstance = path => new IWorkDirectoryInfo(new DirectoryInfo(path));
        public DirectoryInfo Object { get { return this.DirectoryInfo; } }

        public bool Exists
        {
            get
            {
                return DirectoryInfo.Exists;
            }
        }
        public void Refresh()
        {
            this.DirectoryInfo.Refresh();
        }

        /// <summary>
        /// Lists only the files directly in this directory. Each result gets a new IWorkFileInfo,
        /// and an empty directory gives an empty array. The call throws DirectoryNotFoundException
        /// if the directory is missing.
        /// </summary>
        public IfIWorkFileInfo[] GetFiles()
        {
            var results = new System.Collections.Generic.List<IfIWorkFileInfo>();
            var infos = this.DirectoryInfo.GetFiles();
            if(infos != null)
            {
                foreach (var info in infos)
                {
                    results.Add(new IWorkFileInfo(info));
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// Matches names against searchPattern, such as "*.docx". SearchOption.AllDirectories also
        /// searches every subdirectory, and TopDirectoryOnly behaves like the overload with no
        /// arguments.
        /// </summary>
        public IfIWorkFileInfo[] GetFiles(string searchPattern, SearchOption searchOption)
        {
            var results = new System.Collections.Generic.List<IfIWorkFileInfo>();
            var infos = this.DirectoryInfo.GetFiles(searchPattern, searchOption);
            if (infos != null)
            {
                foreach (var info in infos)
                {
                    results.Add(new IWorkFileInfo(info));
                }
            }
             
            return results.ToArray();
        }

        /// <summary>
        /// Returns only the immediate subdirectories, each wrapped in a new IWorkDirectoryInfo.
        /// </summary>
        public IfIWorkDirectoryInfo[] GetDirectories()
        {
            var results = new System.Collections.Generic.List<IfIWorkDirectoryInfo>();
            var infos = this.DirectoryInfo.GetDirectories();
            if (infos != null)
            {
                foreach (var info in infos)
                {
                    results.Add(new IWorkDirectoryInfo(info));
                }
            }
            return results.ToArray();
        }

        public string FullName
        {
            get
            {
                return this.DirectoryInfo.FullName;
            }
        }

        public string Name
        {
            get
            {
                return this.DirectoryInfo.Name;
            }
        }

        /// <summary>
        /// With recursive set to false, deleting a non-empty directory throws IOException. With
        /// true, all contents are removed.
        /// </summary>
        public void Delete(bool recursive)
        {
            this.DirectoryInfo.Delete(recursive);
        }
        /// <summary>
        /// Creates the directory and any missing parents. It does nothing if the directory already
        /// exists.
        /// </summary>
        public void Create()
        {
            this.DirectoryInfo.Create();
        }
    }

    [ExcludeFromCodeCoverage]
    public class IWorkPath
    {
        public IWorkPath() { }
        public static Func<string> GetTempPath = () => { return Path.GetTempPath(); };
        /// <summary>
        /// Creates a zero-byte file with a unique name on disk and returns its full path. Deleting
        /// the file afterwards is up to the caller.
        /// </summary>
        public static Func<string> GetTempFileName = () => { return Path.GetTempFileName(); };
    }

    [ExcludeFromCodeCoverage]
    public class IWorkFile
    {
        public IWorkFile() { }
        /// <summary>
        /// A null or empty path returns false without touching the disk. File.Exists also returns
        /// false for a directory path.
        /// </summary>
        public static Func<string, bool> Exists = filePath => { return !String.IsNullOrEmpty(filePath) && File.Exists(filePath); };
        /// <summary>
        /// The two-argument File.Move throws IOException if destFileName already exists.
        /// </summary>
        public static Action<string, string> Move = (sourceFileName, destFileName) => { File.Move(sourceFileName, destFileName); };
        /// <summary>
        /// With overwrite set to false, an existing destination file makes the copy throw
        /// IOException.
        /// </summary>
        public static Action<string, string, bool> Copy = (sourceFileName, destFileName, overwrite) => { File.Copy(sourceFileName, destFileName, overwrite); };
        /// <summary>
        /// File.Delete does not throw when the file is absent, but it does throw when the directory
        /// in the path is missing.
        /// </summary>
        public static Action<string> Delete = path => { File.Delete(path); };
        /// <summary>
        /// File.OpenWrite opens or creates the file at position 0 without truncating it. Writing 3
        /// bytes to a 10-byte file leaves the last 7 bytes in place.
        /// </summary>
        public static Func<string, IfIWorkFileStream> OpenWrite = path => { return IWorkFileStream.CreateInstance.Invoke(File.OpenWrite(path)); };
        public static Action<string, FileAttributes> SetAttributes = (path, fileAttributes) => { File.SetAttributes(path, fileAttributes); };
        /// <summary>
        /// The encoding is detected from a byte order mark, and UTF-8 is used when there is none.
        /// </summary>
        public static Func<string, string> ReadAllText = path => { return File.ReadAllText(path); };
        public static Func<string, DateTime> GetLastWriteTimeUtc = path => { return File.GetLastWriteTimeUtc(path); };
        /// <summary>
        /// Creates the file if it is missing and appends otherwise.
        /// </summary>
        public static Action<string, string> AppendAllText = (path, contents) => { File.AppendAllText(path, contents); };
    }

    [ExcludeFromCodeCoverage]
    public class IWorkDirectory
    {
        public IWorkDirectory() { }
        /// <summary>
        /// Determines whether the given path refers to an existing directory on disk.
        /// </summary>
        public static Func<string, bool> Exists = path =>
        {
            // Directory.Exists returns false for a path that names a file.
            return !String.IsNullOrEmpty(path) && Directory.Exists(path);
        };

        /// <summary>
	    /// Deletes an empty directory.
	    /// </summary>
        public static Action<string> Delete = path =>
        {
            // Throws IOException if the directory still has files or subdirectories.
            Directory.Delete(path);
        };

        /// <summary>
        /// Deletes the specified directory along with all its subdirectories and files.
        /// </summary>
        public static Action<string> RecursiveDelete = path =>
        {
            Directory.Delete(path, true);
        };

        /// <summary>
        /// Create a DirectoryInfo object which wraps the Directory Path
        /// </summary>
        public static Func<string, IfIWorkDirectoryInfo> CreateDirectory = path => { return new IWorkDirectoryInfo(Directory.CreateDirectory(path)); };

        /// <summary>
        /// Copies the given folder/file to the respective given destination path.
        /// </summary>
        public static Action<string, string, bool> CopyDirectory =
            (source, destination, copysubfolder) => { FileUtil.CopyFolder(source, destination, copysubfolder); };

        /// <summary>
        /// Returns the security information of given directory.
        /// </summary>
        public static Func<string, IfIWorkDirectorySecurity> GetAccessControl = (path) => { return new WorkDirectorySecurity(path); };
    }

    /// <summary>
    /// Wraps one FileStream. Dispose and Close both end the underlying stream, and calling either
    /// one more than once is allowed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IWorkFileStream : IfIWorkFileStream, IDisposable
    {
        private FileStream FileStream { get; set; }

        public IWorkFileStream(FileStream fs)
        {
            this.FileStream = fs;
        }

        public static Func<FileStream, IfIWorkFileStream> CreateInstance = fs => new IWorkFileStream(fs);
        /// <summary>
        /// Builds the FileStream directly and does not go through CreateInstance. Open below does
        /// go through it, so replacing CreateInstance affects Open but not CreateStream.
        /// </summary>
        public static Func<string, FileMode, FileAccess, FileShare, IfIWorkFileStream> CreateStream =
            (path, mode, access, share) => new IWorkFileStream(new FileStream(path, mode, access, share));

        public static Func<string, FileMode, FileAccess, FileShare, IfIWorkFileStream> Open =
            (path, mode, access, share) => CreateInstance.Invoke(File.Open(path, mode, access, share));

        public FileStream Object { get { return this.FileStream; } }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.FileStream.Dispose();
            }
        }

        public void Close()
        {
            this.FileStream.Close();
        }

        /// <summary>
        /// Writes count bytes starting at array[offset]. With a 10-byte array, offset 4 and count 6
        /// is valid, but count 7 throws ArgumentException.
        /// </summary>
        public void Write(byte[] array, int offset, int count)
        {
            this.FileStream.Write(array, offset, count);
        }

        public long Length
        {
            get
            {
                return this.FileStream.Length;
            }
        }

        /// <summary>
        /// Returns the number of bytes actually read. This can be fewer than count, and it is 0 at
        /// the end of the stream.
        /// </summary>
        public int Read(byte[] array, int offset, int count)
        {
            return this.FileStream.Read(array, offset, count);
        }
    }

    /// <summary>
    /// Wraps one StreamWriter. Text is buffered and reaches the file on Close or Dispose.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IWorkStreamWriter : IfIWorkStreamWriter, IDisposable
    {
        private StreamWriter StreamWriter { get; set; }

        public IWorkStreamWriter(StreamWriter writer)
        {
            this.StreamWriter = writer;
        }
        public static Func<StreamWriter, IfIWorkStreamWriter> CreateInstance = writer => new IWorkStreamWriter(writer);
        /// <summary>
        /// File.Open with only a mode opens with read/write access (write access for Append) and no
        /// sharing. The writer owns the stream, so disposing the wrapper also closes the file.
        /// </summary>
        public static Func<string, FileMode, System.Text.Encoding, IfIWorkStreamWriter> Create = (path, mode, encoding) => CreateInstance.Invoke(new StreamWriter(File.Open(path, mode), encoding));

        public StreamWriter Object { get { return this.StreamWriter; } }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.StreamWriter.Dispose();
            }
        }

        public void WriteLine(string value)
        {
            this.StreamWriter.WriteLine(value);
        }

        public void Close()
        {
            this.StreamWriter.Close();
        }
    }

    /// <summary>
    /// Wraps any Stream. Both CopyTo overloads unwrap the destination through its Object property.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IWorkStream : IfIWorkStream, IDisposable
    {
        private Stream Stream { get; set; }

        public IWorkStream(Stream o)
        {
            this.Stream = o;
        }

        public static Func<Stream, IfIWorkStream> CreateInstance = o => new IWorkStream(o);

        public Stream Object { get { return this.Stream; } }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if(disposing)
            {
                this.Stream.Dispose();
            }
        }

        public void Close()
        {
            this.Stream.Close();
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return Stream.Read(buffer, offset, count);
        }

        /// <summary>
        /// Copies from the current position to the end of this stream, writing at the destination's
        /// current position.
        /// </summary>
        public void CopyTo(IfIWorkStream destination)
        {
            Stream.CopyTo(destination.Object);
        }

        public void CopyTo(IfIWorkFileStream destination)
        {
            Stream.CopyTo(destination.Object);
        }
    }

    /// <summary>
    /// Wraps one StreamReader. Disposing it also disposes the stream the reader was built on.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class IWorkStreamReader : IfIWorkStreamReader, IDisposable
    {
        private StreamReader StreamReader { get; set; }

        public IWorkStreamReader(StreamReader o)
        {
            this.StreamReader = o;
        }

        public StreamReader Object { get { return this.StreamReader; } }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.StreamReader.Dispose();
            }
        }

        /// <summary>
        /// Reads from the reader's current position to the end. It returns an empty string if the
        /// reader is already at the end.
        /// </summary>
        public string ReadToEnd()
        {
            return this.StreamReader.ReadToEnd();
        }

        public void Close()
        {
            this.StreamReader.Close();
        }

        /// <summary>
        /// StreamReader detects the encoding from a byte order mark and falls back to UTF-8. The
        /// new reader takes over closing s.
        /// </summary>
        public static Func<Stream, IfIWorkStreamReader> CreateInstanceFromStream = (s) => new IWorkStreamReader(new StreamReader(s));
    }

    /// <summary>
    /// Holds the access-control list read for one directory path when it is constructed.
    /// </summary>
    public class WorkDirectorySecurity : IfIWorkDirectorySecurity
    {
        public DirectorySecurity DirSecurity { get; set; }

        /// <summary>
        /// For a null or empty path, no disk access happens and DirSecurity stays null until
        /// something assigns it.
        /// </summary>
        public WorkDirectorySecurity(string path)
        {
            if(!string.IsNullOrEmpty(path))
            {
                // Reads the directory's access-control list. The call throws if the path does not
                // exist.
                DirSecurity = Directory.GetAccessControl(path);
            }
        }
        public AuthorizationRuleCollection GetAccessRules(bool includeExplicit, bool includeInherited)
        {
            // Returns the explicit rules, the inherited rules, or both, depending on the flags.
            // Identities come back as SecurityIdentifier values, not account names.
            return DirSecurity.GetAccessRules(includeExplicit, includeInherited, typeof(System.Security.Principal.SecurityIdentifier));
        }
    }
}

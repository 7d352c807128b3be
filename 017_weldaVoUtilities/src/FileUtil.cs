namespace weldaVo.Utilities
{
    using System;
    using System.IO;

    /// <summary>
    /// Values FileUtil.FileExists returns.
    /// </summary>
    public static class FileState
    {
        public const int NotExist = 0;
        public const int Exist = 1;
    }

    /// <summary>
    /// Integer truth values of the utility functions (FileUtil.FileExists gives eWTrue for an
    /// existing file).
    /// </summary>
    public static class WBoolean
    {
        public const int eWTrue = 1;
    }

    /// <summary>
    /// File and folder helpers.
    /// </summary>
    public static class FileUtil
    {
        /// <summary>
        /// 1 (FileState.Exist) when the file exists, otherwise 0 (FileState.NotExist).
        /// </summary>
        public static int FileExists(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path) ? FileState.Exist : FileState.NotExist;
        }

        /// <summary>
        /// Size of the file in bytes.
        /// </summary>
        public static long FileSize(string path)
        {
            return new FileInfo(path).Length;
        }

        public static void FileCopy(string source, string destination, bool overwrite)
        {
            File.Copy(source, destination, overwrite);
        }

        /// <summary>
        /// Deletes the file if it exists; a read-only file is made writable first.
        /// </summary>
        public static void DeleteFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return;
            File.SetAttributes(path, FileAttributes.Normal);
            File.Delete(path);
        }

        /// <summary>
        /// Copies the files of source into destination (created when missing), overwriting files
        /// there; with copySubfolders the subfolders are copied the same way.
        /// </summary>
        public static void CopyFolder(string source, string destination, bool copySubfolders)
        {
            Directory.CreateDirectory(destination);
            foreach (string file in Directory.GetFiles(source))
            {
                File.Copy(file, Path.Combine(destination, Path.GetFileName(file)), true);
            }
            if (copySubfolders)
            {
                foreach (string dir in Directory.GetDirectories(source))
                {
                    CopyFolder(dir, Path.Combine(destination, Path.GetFileName(dir)), true);
                }
            }
        }

        /// <summary>
        /// True when the text is a whole number.
        /// </summary>
        public static bool IsNumeric(string s)
        {
            long value;
            return long.TryParse(s, out value);
        }
    }
}

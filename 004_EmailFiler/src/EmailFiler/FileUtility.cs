/*
 * Builds a file path in the given folder, named from the current time down to the millisecond and
 * given the given extension. If that file already exists, the method tries numbered variants until
 * it finds an unused name. If any step throws, it falls back to a temp-style file name placed in
 * the same folder.
 */
using System;
using System.IO;

namespace EmailFiler
{
    public class FileUtility
    {
        public static string GetUniqueFilePath(string sTempFolderPath, string sExtention)
        {
            string functionReturnValue = string.Empty;
            try
            {
                string strDirPath = sTempFolderPath;
                // The parts are not zero-padded, so a time of 9:05 gives "..._9_5_..." rather than
                // "..._09_05_...". Names from different times can therefore sort out of order as
                // text.
                string strFileName = string.Format("{0}_{1}_{2}_{3}_{4}_{5}_{6}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond);
                strDirPath = Path.Combine(sTempFolderPath, strFileName);
                string strFilePath = strDirPath + "." + sExtention;
                int intCount = 0;
                // Numbering starts at zero, so if name.ext exists the method tries name(0).ext,
                // then name(1).ext, and so on; the base name without a suffix is tried only once.
                while (File.Exists(strFilePath))
                {
                    strFilePath = strDirPath + "(" + intCount + ")." + sExtention;
                    intCount += 1;
                }

                functionReturnValue = strFilePath;
            }
            catch
            {
                // Only the file name part of Path.GetTempFileName is kept, and it is re-rooted
                // under the caller's folder, so the result still points into sTempFolderPath.
                functionReturnValue = Path.Combine(sTempFolderPath, Path.GetFileName(Path.GetTempFileName()));
            }

            return functionReturnValue;
        }
    }
}

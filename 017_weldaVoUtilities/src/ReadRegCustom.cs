/*
 * Resolves product folder paths from the local machine registry. The install root and drive path
 * are read on first access and cached, and their setters replace the cached value. The Chromium
 * folders are rebuilt on every access from a registry option, or from a default under
 * SysWorkFolder.Root, with a fixed subfolder appended.
 */
using System;
using System.IO;

namespace weldaVo.Utilities
{
    public class ReadRegCustom
    {
        private string _installPath = null;
        private string _goDrivePath = null;

        public virtual string InstallRootPath
        {
            get
            {
                // The cache fills only when the key holds a string Path value. A missing key or a
                // non-string value leaves the field null, so the registry is read again on the
                // next get.
                if (_installPath == null)
                {
                    using (var installRootSubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\weldaVo\Work\10.0\Common\InstallRoot\", false))
                    {
                        if (installRootSubKey != null) 
                        {
                            var installPathValue = installRootSubKey.GetValue("Path", null);

                            if (installPathValue != null)
                            {
                                _installPath = installPathValue as string;
                            }
                        }
                    }
                }

                return _installPath;
            }
            set
            {
                _installPath = value;
            }
        }

        public string GoDrivePath
        {
            get
            {
                if (_goDrivePath == null)
                {
                    // Same lazy, read-only lookup as InstallRootPath, but from the Work key.
                    using (var goDriveRootSubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\weldaVo\Work\10.0\Common\Work\", false))
                    {
                        if (goDriveRootSubKey != null)
                        {
                            var commonWorkPath = goDriveRootSubKey.GetValue("Path", null);

                            if (commonWorkPath != null)
                            {
                                _goDrivePath = commonWorkPath as string;
                            }
                        }
                    }
                }

                return _goDrivePath;
            }
            set
            {
                _goDrivePath = value;
            }
        }

        private string GetChromiumDirectory(string subdirectory)
        {
            string defaultPath = Path.Combine(SysWorkFolder.Root, @"Chromium\");
            string finalDefault = Path.Combine(defaultPath, subdirectory);

            // GetStringValue falls back to defaultPath when the key or value is missing, so the
            // default folder is used then. Only a blank stored value skips the override below.
            // Environment variables in a stored value are expanded before the subfolder is
            // appended.
            string path = RegistryHandler.GetStringValue(Microsoft.Win32.Registry.LocalMachine, @"Software\weldaVo\Work\10.0\Common\Options\", "ChromiumDirectory", defaultPath);

            if (!string.IsNullOrWhiteSpace(path))
            {
                finalDefault = Path.Combine(Environment.ExpandEnvironmentVariables(path), subdirectory);
            }

            return finalDefault;
        }

        public string EMMChromiumDirectory
        {
            get
            {
                return this.GetChromiumDirectory("EMM");
            }
        }

        public string ADFSChromiumDirectory
        {
            get
            {
                return this.GetChromiumDirectory("ADFS");
            }
        }
    }
}

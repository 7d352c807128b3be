/*
 * Supplies small building blocks that other classes embed or inherit. These are a fixed list of
 * supported object types with a default, holders for a DMS, a session and a moniker string, and a
 * static checker for the local storage configuration file. The type list always begins with
 * imFolder followed by the default type, and IManObjectTyped answers type queries by delegating to
 * it. LocalStorageValidation writes an INI file holding the storage state, a hash of the
 * encryption settings and a signature over the rest of the file. It later re-reads that file and
 * throws if any of these no longer match the file or the registry.
 */
using System;
using System.Collections;
using System.Data;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using Com.Jaldenex.WorkSite;
using Com.Jaldenex.WorkSite.weldaVo;
using Com.Jaldenex.MobileMode;
using Com.Jaldenex.Exceptions;

namespace Com.Jaldenex.MobileMode.Mixins
{
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class IManObjectTypesImpl : IManObjectTypes, IEnumerable
    {
        /// <summary>
        /// The layout is fixed at construction: slot 0 is always imFolder, slot 1 is the default
        /// type, and any extra types follow. DefaultObjectType relies on slot 1.
        /// </summary>
        readonly imObjectType[] m_ObjectTypes;

        /// <summary>
        /// Example: DefaultType D with OtherTypes {A, B} gives [imFolder, D, A, B]. Count is then
        /// 4, ItemByIndex(1) returns imFolder and ItemByIndex(4) returns B. A null OtherTypes fails
        /// when its Length is read. Duplicates, including a D that is imFolder, are kept and
        /// counted.
        /// </summary>
        public IManObjectTypesImpl(imObjectType DefaultType, imObjectType[] OtherTypes)
        {
            m_ObjectTypes = new imObjectType[2 + OtherTypes.Length];
            m_ObjectTypes[0] = imObjectType.imFolder;
            m_ObjectTypes[1] = DefaultType;
            OtherTypes.CopyTo(m_ObjectTypes, 2);
        }

        public IManObjectTypesImpl(imObjectType DefaultType)
        {
            m_ObjectTypes = new imObjectType[2];
            m_ObjectTypes[0] = imObjectType.imFolder;
            m_ObjectTypes[1] = DefaultType;
        }

        /// <summary>
        /// A linear scan, so imFolder always matches because every instance holds it in slot 0.
        /// </summary>
        public bool Contains(imObjectType t)
        {
            foreach (imObjectType o in m_ObjectTypes)
            {
                if (o == t)
                    return true;
            }
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return m_ObjectTypes.GetEnumerator();
        }

        /// <summary>
        /// Uses 1-based indexing to match the COM collections. An index of 0 or above Count throws
        /// RangeException instead of the array's own exception.
        /// </summary>
        public imObjectType ItemByIndex(int OneBasedIndex)
        {
            if (OneBasedIndex < 1 || OneBasedIndex > m_ObjectTypes.Length)
                throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

            return m_ObjectTypes[OneBasedIndex - 1];
        }

        public int Count
        {
            get { return m_ObjectTypes.Length; }
        }

        /// <summary>
        /// Never true, because both constructors create at least two slots.
        /// </summary>
        public bool Empty
        {
            get { return m_ObjectTypes.Length == 0; }
        }

        public bool Overflow
        {
            get { return false; }
        }

        public imObjectType DefaultObjectType
        {
            get { return m_ObjectTypes[1]; }
        }
    }

    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public partial class DMSed
    {
        public DMSed(DMS dms)
        {
            m_DMS = dms;
        }

        public DMS DMS
        {
            get { return m_DMS; }
        }
    }

    /// <summary>
    /// ObjectTypes and SupportedTypes return the same instance, and ObjectType is that instance's
    /// default slot, so all three stay consistent without extra state.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class IManObjectTyped : IManObjectType
    {
        IManObjectTypesImpl m_ObjectTypesImpl;
        Monikered m_Monikered;

        public IManObjectTyped(IManObjectTypesImpl types, Monikered mk)
        {
            m_ObjectTypesImpl = types;
            m_Monikered = mk;
        }

        public IManObjectTypes ObjectTypes
        {
            get { return m_ObjectTypesImpl; }
        }

        public bool SupportsType(imObjectType ObjectTypeEnum)
        {
            return m_ObjectTypesImpl.Contains(ObjectTypeEnum);
        }

        public imObjectType ObjectType
        {
            get { return m_ObjectTypesImpl.DefaultObjectType; }
        }

        public IManObjectTypes SupportedTypes
        {
            get { return (IManObjectTypes)m_ObjectTypesImpl; }
        }
    }

    class LocalStorageValidation
    {
        private static readonly String LocalStorageSection = "LocalStorage";
        private static readonly String SignatureSection = "Signature";
        private static readonly String StateKey = "State";
        private static readonly String HashKey = "Hash";
        private static readonly String SignKey = "Sign";

        /// <summary>
        /// These are the state values written to the file and expected in it.
        /// ValidateStorageConfiguration compares them with exact, case-sensitive Equals.
        /// </summary>
        public static readonly String ENCRYPTED = "ENCRYPTED";
        public static readonly String UNENCRYPTED = "UNENCRYPTED";
        public static readonly String RESYNC = "RESYNC";
        /// <summary>
        /// GetFilePath fills this on first use. A repository location changed in the registry later
        /// in the process is therefore not picked up.
        /// </summary>
        private static String IniFilePath = null;

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string Section, string Key, string Value, string FilePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string Section, string Key, string Default, System.Text.StringBuilder RetVal, int Size, string FilePath);

        private static String GetFilePath()
        {
            if (IniFilePath == null) 
            {
                IniFilePath = Registry_Settings.OffSiteRegistry.getRepositoryLocation() + "\\iManConfig.ini";
            }
            return IniFilePath;
        }

        public static Boolean Exists()
        {
            return File.Exists(GetFilePath());
        }

        /// <summary>
        /// Chooses the state from the current registry encryption flag, so the file written here
        /// validates only while that flag keeps the same value.
        /// </summary>
        public static void CreateConfigurationFile()
        {
            if (Registry_Settings.OffSiteRegistry.getEncryptContentEnabled())
            {
                CreateConfigurationFile(ENCRYPTED);
            }
            else
            {
                CreateConfigurationFile(UNENCRYPTED);
            }
        }

        /// <summary>
        /// Order matters. CalculateSignature reads the file back, so the signature must be written
        /// last, after the state and hash it covers. The Hash entry is an empty string when
        /// encryption is disabled.
        /// </summary>
        public static void CreateConfigurationFile(String state)
        {
            SetValue(LocalStorageSection, StateKey, state);
            SetValue(LocalStorageSection, HashKey, CalculateConfigurationHash());
            SetValue(SignatureSection, SignKey, CalculateSignature());
        }

        /// <summary>
        /// Each failure throws ApplicationException. The checks run in order: the file exists, the
        /// signature matches the current content, then the stored state agrees with the registry
        /// flag. Only the ENCRYPTED state also compares the stored settings hash, and any state
        /// other than the two constants is rejected.
        /// </summary>
        public static void ValidateStorageConfiguration()
        {
            if (!Exists())
            {
                throw new ApplicationException("Local storage configuration file missed. Please, cleanup storage and re-sync.");
            }

            if (!IsSignatureValid())
            {
                throw new ApplicationException("Local storage configuration file content is invalid. Please, cleanup storage and re-sync.");
            }

            // GetValue returns an empty string for a missing key, which falls through to the final
            // else and throws.
            String state = GetValue(LocalStorageSection, StateKey);
            if (state.Equals(UNENCRYPTED))
            {
                if (Registry_Settings.OffSiteRegistry.getEncryptContentEnabled())
                {
                    throw new ApplicationException("Encryption configuration discrepancy. Please, cleanup storage and re-sync.");
                }
            } 
            else if (state.Equals(ENCRYPTED))
            {
                if (!Registry_Settings.OffSiteRegistry.getEncryptContentEnabled())
                {
                    throw new ApplicationException("Encryption configuration discrepancy. Please, cleanup storage and re-sync.");
                }

                if (!GetValue(LocalStorageSection, HashKey).Equals(CalculateConfigurationHash()))
                {
                    throw new ApplicationException("Offsite encryption configuration has been modified. Please, cleanup storage and re-sync.");
                }
            }
            else
            {
                throw new ApplicationException("Local storage is not in valid state. Please, cleanup storage and re-sync.");
            }

        }

        /// <summary>
        /// Hashes every non-empty line outside the [Signature] section, joined without separators,
        /// so blank lines and line breaks do not affect the result. Example: the lines
        /// [LocalStorage], State=ENCRYPTED, Hash=h, [Signature], Sign=s produce the content
        /// "[LocalStorage]State=ENCRYPTEDHash=h".
        /// </summary>
        private static String CalculateSignature()
        {
            String[] lines = File.ReadAllLines(GetFilePath());
            Boolean isSignatureSection = false;
            System.Text.StringBuilder content = new System.Text.StringBuilder();
            foreach (String line in lines)
            {
                if (line.Length != 0)
                {
                    if (line[0] == '[')
                    {
                        // Only an exact match switches the flag on. A header that differs in case
                        // or spacing is treated as ordinary content and is signed.
                        isSignatureSection = line.Equals("[" + SignatureSection + "]");
                    }

                    if (!isSignatureSection)
                    {
                        content.Append(line);
                    }
                 }
            }
            // Encodes as UTF-16 before hashing. Changing this encoding would make the stored Sign
            // value of every existing file mismatch.
            return CalculateMD5Hash(System.Text.Encoding.Unicode.GetBytes(content.ToString()));
        }

        /// <summary>
        /// Joins the derivation key, content mode and key size with no separator before hashing,
        /// and returns an empty string when encryption is off. A change to any of the three
        /// registry values makes the stored Hash stale.
        /// </summary>
        private static String CalculateConfigurationHash()
        {
            if (!Registry_Settings.OffSiteRegistry.getEncryptContentEnabled())
            {
                return "";
            }
            
            System.Text.StringBuilder configuration = new System.Text.StringBuilder();
            configuration.Append(Registry_Settings.OffSiteRegistry.getEncryptDerivationKey());
            configuration.Append(Registry_Settings.OffSiteRegistry.getEncryptContentMode());
            configuration.Append(Registry_Settings.OffSiteRegistry.getEncryptContentKeySize());
            return CalculateMD5Hash(System.Text.Encoding.ASCII.GetBytes(configuration.ToString()));
        }

        private static Boolean IsSignatureValid()
        {
            return GetValue(SignatureSection, SignKey).Equals(CalculateSignature());
        }

        /// <summary>
        /// Returns the 16-byte digest as a 24-character Base64 string.
        /// </summary>
        private static String CalculateMD5Hash(Byte[] data)
        {
            return Convert.ToBase64String(System.Security.Cryptography.MD5.Create().ComputeHash(data));
        }
        
        private static String GetValue(String section, String key)
        {
            // A missing key yields the empty default. Values longer than 511 characters would be
            // truncated by the 512-character buffer, but the 24-character hashes fit easily.
            System.Text.StringBuilder val = new System.Text.StringBuilder(512);
            GetPrivateProfileString(section, key, "", val, 512, GetFilePath());
            return val.ToString();
        }

        private static void SetValue(String section, String key, String value)
        {
            WritePrivateProfileString(section, key, value, GetFilePath());
        }
    }

    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public class Monikered
    {
        string m_Moniker;

        public Monikered()
        {
            m_Moniker = null;
        }

        public Monikered(string val)
        {
            m_Moniker = val;
        }

        /// <summary>
        /// True for any non-null moniker, including an empty string.
        /// </summary>
        public Boolean HasMoniker
        {
            get
            {
                return m_Moniker != null;
            }
        }

        public string Moniker
        {
            get { return m_Moniker; }
            set { m_Moniker = value; }
        }
    }

    [Serializable]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(false)]
    public partial class Sessioned : DMSed
    {
        /// <summary>
        /// session.InternalDMS is read before the constructor body runs, so a null session throws
        /// before anything is stored. The DMS held by the base class always comes from the session.
        /// </summary>
        public Sessioned(Session session)
            :
            base(session.InternalDMS)
        {
            m_Session = session;
        }

        public Session Session
        {
            get { return m_Session; }
        }
    }
}

/*
 * Reads the OffSite client's settings from the Windows registry and keeps the content-encryption
 * secret in the Windows Credential Manager. The static getters each read one value through getReg,
 * which falls back to a supplied default; several of them try a second key or clamp the result.
 * Constructing an instance calls load, which makes sure the per-user OffSite key exists and then
 * copies every getter's result into read-only properties. LogRegistry writes that copy to the log.
 * getRecentDatabases narrows a database list using a comma-separated registry entry, and
 * getEncryptDerivationKey reads the stored secret or creates and saves a random one on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using Com.Jaldenex.MobileMode.OffSite;
using Com.Jaldenex.Exceptions;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;

#pragma warning disable 1591

namespace Com.Jaldenex.MobileMode.Registry_Settings {

  public class OffSiteRegistry {
    static public bool IgnoreRecentDatabases
    {
      get;
      set;
    } = true;


    /// <summary>
    /// Gates getRecentDatabases; while it holds its default of true, that method hands back the
    /// available list unchanged.
    /// </summary>
    static public bool IgnoreRecentDatabasesInternal
    {
      get;
      set;
    } = true;

    #region REGISTRY BASED SETTINGS

#region getReg<T> - get typed registry value with caching
    /// <summary>Gets the typed value stored in the registry, returning the supplied default value if the corresponding value is not present</summary>
    /// <typeparam name="T">the type of the registry value</typeparam>
    /// <param name="k_">the registry path</param>
    /// <param name="v_">the value name</param>
    /// <param name="d_">the default value to return if the registry value is not present</param>
    /// <returns>value stored at the given key corresponding to the specified name, or <paramref name="d_"/> if one isn't present</returns>
    internal static T getReg <T> (string k_, string v_, T d_) 
      => (T) (Registry.GetValue (k_, v_, d_) ?? d_);
#endregion

    /// <summary>
    /// Registry.GetValue returns null for a missing key and the given default for a missing value,
    /// so the ?? covers both cases. A value stored with a registry type other than T makes the cast
    /// throw.
    /// </summary>
    internal static int getTimeOut ()
      => getReg (m_strKeyRoot, "Timeout", 30);

    internal static int getMaxRowsNonSearch()
      => getReg(m_strKeyRoot, "MaxRowsNonSearch", 500);

    /// <summary>
    /// Falls back to the MaxRowsNonSearch setting, not to a constant, so with neither value present
    /// the result is 500.
    /// </summary>
    internal static int getOffsiteMaxRowsNonSearch()
      => getReg(m_strKeyRoot, "OffsiteMaxRowsNonSearch", getMaxRowsNonSearch());

    /// <summary>
    /// These default constants are also used by LogRegistry, which prints the matching setting only
    /// when it differs from its default.
    /// </summary>
    const int ms_defaultWorkerThreadCount = 1;
    internal static int getWorkerThreadCount()
      => getReg(m_strKeyRoot, "WorkerThreadCount", ms_defaultWorkerThreadCount);

    const int ms_defaultConnectionsPerServer = 1;
    internal static int getConnectionsPerServer()
      => getReg(m_strKeyRoot, "ConnectionsPerServer", ms_defaultConnectionsPerServer);

    const int ms_defaultChunkSize = 100;
    internal static int getChunkSize()
      => getReg(m_strKeyRoot, "ChunkSize", ms_defaultChunkSize);
    
    const int ms_defaultFreeMegsRequired = 50;
    internal static int getFreeMegsRequired () 
      => getReg (m_strKeyRoot, "Free Space Required (MB)", ms_defaultFreeMegsRequired);
    
    /// <summary>
    /// Only "Y" or "y" turns seeding on; any other stored text, such as "N" or "yes", turns it off.
    /// </summary>
    internal static bool getShouldSeed ()
      => getReg (m_strKeyRoot, "ShouldSeed", "Y").ToUpper() == "Y";

    internal static string getDatabaseServer ()
      => getReg (m_strKeyRoot, "DatabaseServer", ".");

    internal static string getDatabaseInstance ()
      => getReg (m_strKeyRoot, "DatabaseInstance", "OFFSITE");

    /// <summary>
    /// Tries InstallRoot under the 8.0 Common key first, then under the Client Common key, and
    /// returns an empty string when neither holds a path.
    /// </summary>
    internal static string getInstallPath()
    {
        var v_return = getReg(Registry.LocalMachine.Name + @"\" + m_strCommon + @"\InstallRoot", "path", "");
        if (v_return.Length == 0)
        {
            v_return = getReg(Registry.LocalMachine.Name + @"\" + m_strInstallerCommon + @"\InstallRoot","path","");
        }
        return v_return;
    }

    /// <summary>
    /// Values below 1 are replaced by 5. For example, a stored 0 or -3 gives 5, and a stored 10
    /// gives 10.
    /// </summary>
    internal static int getSyncLoopSleep ()
    {
      var n = getReg (m_strKeyRoot, "Sync Interval", 5);
      return n < 1 ? 5 : n;
    }

    /// <summary>
    /// 24 * 60 = 1440, in the same unit as "Sync Interval", because the two are compared below.
    /// </summary>
    const int ms_defaultFullSyncInterval = 24 * 60;
    /// <summary>
    /// The result is never shorter than the sync loop sleep: a stored 2 with a sleep of 5 gives 5,
    /// while the default 1440 with a sleep of 5 gives 1440.
    /// </summary>
    internal static int getIgnoreRecentDatabasesSyncInterval () 
      => Math.Max (getReg (m_strKeyRoot, "Ignore Recent Databases Sync Interval", ms_defaultFullSyncInterval), getSyncLoopSleep());
    
    /// <summary>
    /// The port is stored as text and parsed, so non-numeric text throws FormatException. The
    /// Client Common key is consulted only when the 8.0 Common value is absent (-1). For example,
    /// both values missing gives -1 and then 1080; a stored "0" skips the fallback and also ends at
    /// 1080.
    /// </summary>
    internal static int getServicePort ()
    {
      var p = int.Parse(getReg(Registry.LocalMachine + @"\" + m_strCommon, "Service Port", "-1"));
      if( p == -1 )
      {
        p = int.Parse(getReg(Registry.LocalMachine.Name + @"\" + m_strInstallerCommon, "Service Port", "-1"));
      }
      return p > 0 ? p : 1080 /*Default port*/;
    }

    /// <summary>
    /// Counts every registered-server subkey whatever its AutoLogin flag, and gives 0 when the
    /// RegisteredServers key is missing.
    /// </summary>
    internal static int getRegisteredDmsCount()
      => Registry.CurrentUser.OpenSubKey(m_strServers)?.SubKeyCount ?? 0;

    /// <summary>
    /// Returns null when the RegisteredServers key is missing or has no subkeys. Otherwise it
    /// returns a list, which can be empty, built from the subkeys whose AutoLogin is Y.
    /// </summary>
    [NotNull]
    internal static IList <RegisteredServer> getServers () { 
      // Case-insensitive yes test; only "Y" or "y" counts as true.
      Func <string, bool> isY = s => s.ToUpper() == "Y";
      var regServers = Registry.CurrentUser.OpenSubKey (m_strServers);
      if( regServers == null ) return null;
      var serverNames = regServers.GetSubKeyNames();
      log.Info("Known servers: " + serverNames.toCommaSeparatedString());
      if (!serverNames.Any())
        return null;
      foreach(var i in serverNames) {
        var path = Registry.CurrentUser.Name + @"\" + m_strServers + @"\" + i;
        // Logs each server's raw AutoLogin text next to its evaluated flag, which shows why a
        // server is dropped by the filter below.
        log.Info($"{i}: AutoLogin is {getReg (path, "AutoLogin", "N")}, { isY(getReg (path, "AutoLogin", "N")) }");
      }
      // For each subkey name, builds its full HKEY_CURRENT_USER path, keeps only AutoLogin=Y
      // entries, and reads that entry's settings from the same path.
      return (from s in serverNames
              select new br<string, string> (s, Registry.CurrentUser.Name + @"\" + m_strServers + @"\" + s) into b
              where isY (getReg (b.path, "AutoLogin", "N"))
              select new RegisteredServer () {
                // ServerName and each database name are upper-cased. A missing Databases value
                // yields a list holding one empty string; the hosted DM service port defaults to
                // 443.
                UserId = getReg (b.path, "UserId", ""),
                  Password = getReg (b.path, "Password", ""),
                  Local = isY (getReg (b.path, "Local", "N")),
                  TrustedLogin = isY (getReg (b.path, "TrustedLogin", "N")),
                  ServerName = getReg (b.path, "ServerName", "").ToUpper (),
                  Databases = getReg (b.path, "Databases", new string[] { "" }).Select (d => d.ToUpper ()).ToList (),
                  HostedDMServicePort = getReg<int>(b.path, "Hosted DM ServicePort", 443),
                  ADFSLogin = isY(getReg(b.path, "ADFSEnabled", "N")),
                  ADFSUrl = getReg(b.path, "ADFSURL", ""),
                  RestUrl = getReg(b.path, "RestURL", "")
              }).ToList();
    }

    /// <summary>
    /// Turns a null from getServers into an empty list, so callers always get a list of upper-cased
    /// server names.
    /// </summary>
    [NotNull]
    internal static IList <string> getServerNames() => (getServers() ?? new List<RegisteredServer>()).Select(x => x.ServerName).ToList();

    /// <summary>
    /// While IgnoreRecentDatabasesInternal is true, the input is returned as is. A null or empty
    /// input gives a new empty list. Otherwise the result holds the recent entries that are also
    /// available, plus the preferred database if it is not already among them.
    /// </summary>
    [NotNull]
    public static IList <string> getRecentDatabases(IList <string> AvailableDatabases, string strUserPreferredDatabase_)
    {
      if (IgnoreRecentDatabasesInternal)
      {
        return AvailableDatabases;
      }

      if ( AvailableDatabases == null || AvailableDatabases.Count == 0 )
      {
        var databases = new List <string>() ;

        return databases;
      }

      //Get from registry
      IList <string> rDatabases = 
        getReg <string>(m_strLibBuilderRoot, m_strRecentDatabasesKey, "")
         .Split(',')
         .ToList();

      // Upper-cases the registry entries. The Intersect below compares case-insensitively but
      // yields these upper-cased spellings.
      rDatabases = rDatabases.Select(s => s.ToUpper()).ToList();
      
      log.Info("Recent Databases (from Registry) ---> " + String.Join(",", rDatabases));

      // String.Split always returns at least one element (an empty registry value gives [""]), so
      // this branch runs whenever the method gets this far.
      if( rDatabases.Count > 0 )
      {
        // Example: a registry value "lib1,LIB2,old" with available [LIB1, LIB2] yields [LIB1,
        // LIB2]. Intersect also drops duplicate entries.
        rDatabases = rDatabases.Intersect( AvailableDatabases, StringComparer.OrdinalIgnoreCase ).ToList();

        log.Info("Recent Databases ---> " + String.Join(",", rDatabases));

        // Contains uses the list's default, case-sensitive string equality. Continuing the example
        // with preferred "LIB3", the result becomes [LIB1, LIB2, LIB3].
        if( ! rDatabases.Contains( strUserPreferredDatabase_ ) ) 
        { 
          log.Info("User PreferredDatabase (" + strUserPreferredDatabase_ + ") is not part of the 'Recent Databases'" );

          rDatabases.Add(strUserPreferredDatabase_); 

          log.Info("Recent Databases ---> " + String.Join(",", rDatabases));
        }          
      }

      // Falls back to the whole available list when no entry remains.
      if( rDatabases.Count == 0)
      {
        rDatabases = AvailableDatabases;
      }

      return rDatabases ;
    }

    /// <summary>
    /// "\OffSiteRepository" is always appended, whether the base folder comes from the registry or
    /// from the default. With the default, this gives
    /// LocalApplicationData\Jaldenex\WorkSite\OffSiteRepository.
    /// </summary>
    [NotNull]
    internal static string getRepositoryLocation() 
      => getReg(m_strKeyRoot, @"RepositoryLocation", Environment.GetFolderPath( Environment.SpecialFolder.LocalApplicationData ) + @"\Jaldenex\WorkSite") + @"\OffSiteRepository";

    /// <summary>
    /// The 8.0 machine-wide OffSite key is checked first; the Client OffSite key is read only when
    /// that value is "N" or missing. Encryption is on only for "Y" in either letter case, so a
    /// value such as "X" in the 8.0 key neither falls back nor enables it.
    /// </summary>
    [NotNull]
    internal static bool getEncryptContentEnabled()
    {
        var encryptContentcFromOFS800 = getReg(m_strHKLMOffsite80KeyRoot, @"Encrypt Content", "N");
        if (encryptContentcFromOFS800.Equals("N", StringComparison.InvariantCultureIgnoreCase))
        {
            encryptContentcFromOFS800 = getReg(m_strHKLMOffsiteKeyRoot, @"Encrypt Content", "N");
        }
        return encryptContentcFromOFS800.Equals("Y", StringComparison.InvariantCultureIgnoreCase);
    }

    /// <summary>
    /// Default mode is 2. Values outside 1..3 throw, and a negative stored integer becomes a large
    /// uint and is rejected too. load calls this even when encryption is off, so a bad value stops
    /// construction.
    /// </summary>
    [NotNull]
    internal static uint getEncryptContentMode()
    {
        var encryptMode = (uint) getReg(m_strHKLMOffsiteKeyRoot, @"Encryption Mode", 2);
        if( encryptMode < 1 || encryptMode > 3)
        {
            log.Error("Offsite storage content encryption is enabled, but the 'Encryption Mode' is invalid. Accepted values are 1, 2 and 3");
            throw new ApplicationStateException(ApplicationStateException.AppStates.InitializationRegistryError, "Offsite storage content encryption is enabled, but the 'Encryption Mode' is invalid. Accepted values are 1, 2 and 3");
        }
        return encryptMode;
    }

    /// <summary>
    /// Default key size is 256; no range check is made on the stored value.
    /// </summary>
    [NotNull]
    internal static uint getEncryptContentKeySize()
      => (uint)getReg(m_strHKLMOffsiteKeyRoot, @"Encryption Key Size", 256);


#region Credential Manager helpers

    /// <summary>
    /// Target name under which the generic credential holding the content key is read and written.
    /// </summary>
    private static readonly string m_credManPath = "weldaVo/Offsite/ContentKey";

     /// <summary>
     /// Returns an empty string when encryption is off. Otherwise it returns the secret stored in
     /// the Credential Manager, or it creates, stores and returns a new random one; failing to
     /// store the new secret throws.
     /// </summary>
     [NotNull]
     internal static string getEncryptDerivationKey()
     {
        string encPwd = "";

        if (!getEncryptContentEnabled())
        {
            return encPwd;
        }

        IntPtr pCred = IntPtr.Zero;
        // On success the system allocates the returned structure, and it must be released with
        // CredFree.
        bool sts = CredRead(m_credManPath, CRED_TYPE_GENERIC, 0, out pCred);

        if (sts)
        {
            var credObj = (Credential)Marshal.PtrToStructure(pCred, typeof(Credential));
            // The blob size is in bytes and the secret is UTF-16, so the character count is half
            // of it; for example, 88 bytes give 44 characters.
            encPwd = Marshal.PtrToStringUni(credObj.credentialBlob, (int)(credObj.credentialBlobSize) / 2);

            CredFree(pCred);
        }
        else
        {
            // No stored credential, so a new secret is generated and persisted for later calls to
            // read.
            string strRandomPwd = Com.Jaldenex.MobileMode.Registry_Settings.OffSiteRegistry.generateCryptoRandomString();
            if (strRandomPwd.Length == 0)
            {
                throw new ApplicationStateException(ApplicationStateException.AppStates.InitializationRegistryError, "Offsite storage content encryption is enabled, but corresponding entry creation in 'Credential Manager' failed. (failed in creating random secret)");
            }

            byte[] passBytes = Encoding.Unicode.GetBytes(strRandomPwd);
            Credential cred = new Credential();
            cred.attributeCount = 0;
            cred.credAttribute = IntPtr.Zero;
            cred.comment = IntPtr.Zero;
            cred.targetAlias = IntPtr.Zero;
            cred.type = CRED_TYPE_GENERIC;
            // 2 is LOCAL_MACHINE persistence, per the field comment on Credential.persist.
            cred.persist = 2;
            // The size is the UTF-16 byte count without a terminator, matching the halving done on
            // read.
            cred.credentialBlobSize = (uint)(passBytes == null ? 0 : passBytes.Length);
            cred.targetName = Marshal.StringToCoTaskMemUni(m_credManPath);
            cred.credentialBlob = Marshal.StringToCoTaskMemUni(strRandomPwd);
            cred.userName = Marshal.StringToCoTaskMemUni(Environment.UserName);
            // CredWrite creates the credential or replaces an existing one with the same target
            // name and type.
            bool written = CredWrite(ref cred, 0);
            // The three unmanaged strings are freed whether or not the write succeeded.
            Marshal.FreeCoTaskMem(cred.targetName);
            Marshal.FreeCoTaskMem(cred.credentialBlob);
            Marshal.FreeCoTaskMem(cred.userName);

            if (!written)
            {
                throw new ApplicationStateException(ApplicationStateException.AppStates.InitializationRegistryError, "Offsite storage content encryption is enabled, but corresponding entry creation in 'Credential Manager' failed.");
            }

            encPwd = strRandomPwd;
        }
       
        return encPwd;
    }

    /// <summary>
    /// Fills 32 bytes from the cryptographic generator and Base64-encodes them, which always yields
    /// a 44-character string.
    /// </summary>
    internal static string generateCryptoRandomString()
    {
        String strSecret;

        using (System.Security.Cryptography.RandomNumberGenerator rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
        {
            byte[] tokenData = new byte[32];
            rng.GetBytes(tokenData);

            strSecret = Convert.ToBase64String(tokenData);
        }

        return strSecret;
    }

    /// <summary>Windows data structure describing a credential</summary>
    struct Credential
    {
        public UInt32 flags;                        // Flags controlling aspects of the credential in the store, generally 0
        public UInt32 type;                         // The type of the credential. Values: 1 - Generic, 2 - Domain Password, 3 - Domain Certificate
        public IntPtr targetName;                   // The key path used to identify the credential
        public IntPtr comment;                      // The user supplied comment for the credential
        public Int64 lastWritten;                   // The date of the credential last save
        public UInt32 credentialBlobSize;           // The size of the secret
        public IntPtr credentialBlob;               // The pointer to the actual secret
        public UInt32 persist;                      // The persistent value. Values 1 - SESSION, 2 - LOCAL_MACHINE, 3 - ENTERPRISE
        public UInt32 attributeCount;               // The attribute count, generally 0
        public IntPtr credAttribute;                // The attributes reserved, generally IntPtr.Zero
        public IntPtr targetAlias;                  // An alias for the Credential, generally IntPtr.Zero
        public IntPtr userName;                     // The username associated with the credential
    }

    const int CRED_TYPE_GENERIC = 1;

    /// <summary>
    /// The out pointer refers to memory owned by the credential system; free it with CredFree.
    /// </summary>
    [DllImport("Advapi32.dll", EntryPoint = "CredReadW", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool CredRead(string target, uint type, uint reservedFlag, out IntPtr credential);

    [DllImport("Advapi32.dll", EntryPoint = "CredWriteW", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern bool CredWrite([In] ref Credential userCredential, [In] UInt32 flags);

    [DllImport("Advapi32.dll", EntryPoint = "CredFree", CharSet = CharSet.Unicode, SetLastError = true)]
    static extern int CredFree([In] IntPtr cred);


#endregion
    /// <summary>
    /// The stored integer is cast straight to the enum, so a number with no named member still
    /// passes. The default is MSSQLServer40Database.
    /// </summary>
    [NotNull]
    internal static DBConnectionType getDatabaseConnectionType() 
      => (DBConnectionType) getReg(m_strKeyRoot, "DatabaseConnectionType", (int)DBConnectionType.MSSQLServer40Database); 

    #endregion

    private static readonly log4net.ILog log = log4net.LogManager.GetLogger (typeof (OffSiteRegistry));

    /// <summary>
    /// Null when getServers finds no registered servers; LogRegistry checks for this.
    /// </summary>
    public IEnumerable <RegisteredServer> Servers { get; private set; }
    public int Timeout { get; private set; }
    public int MaxRowsNonSearch { get; private set; }
    public int OffsiteMaxRowsNonSearch { get; private set; }
    public int ServicePort { get; private set; }
    public int SyncLoopSleep { get; private set; }
    public int WorkerThreadCount { get; private set; }
    public int ConnectionsPerServer { get; private set; }
    public int ChunkSize { get; private set; }
    public bool ShouldSeed { get; private set; }
    public string RepositoryLocation { get; private set; }
    public DBConnectionType DatabaseConnectionType { get; private set; }
    public string DatabaseServer { get; private set; }
    public string DatabaseInstance { get; private set; }
    public string InstallPath { get; private set; }
    public bool EncryptContentEnabled { get; private set; }
    public uint EncryptContentMode { get; private set; }
    public uint EncryptContentKeySize { get; private set; }

    /// <summary>
    /// All settings are read once here; an invalid encryption mode throws out of the constructor.
    /// </summary>
    public OffSiteRegistry ()
    {
      load();
    }

    /// <summary>
    /// Opens or creates the per-user OffSite key before any value is read. Values are then read in
    /// order, so an exception from getEncryptContentMode leaves EncryptContentKeySize unset.
    /// </summary>
    private void load()
    {
      Registry.CurrentUser.CreateSubKey(m_strKeyCoreRoot);
      Timeout = getTimeOut ();
      MaxRowsNonSearch = getMaxRowsNonSearch();
      OffsiteMaxRowsNonSearch = getOffsiteMaxRowsNonSearch();
      SyncLoopSleep = getSyncLoopSleep();
      WorkerThreadCount = getWorkerThreadCount();
      ConnectionsPerServer = getConnectionsPerServer();
      ChunkSize = getChunkSize();
      ShouldSeed = getShouldSeed();
      ServicePort = getServicePort ();
      RepositoryLocation = getRepositoryLocation ();
      Servers = getServers ();
      DatabaseConnectionType = getDatabaseConnectionType();
      DatabaseServer = getDatabaseServer ();
      DatabaseInstance = getDatabaseInstance ();
      InstallPath = getInstallPath();
      EncryptContentEnabled = getEncryptContentEnabled();
      EncryptContentMode = getEncryptContentMode();
      EncryptContentKeySize = getEncryptContentKeySize();
    }

    /// <summary>
    /// Static initializers run in textual order. m_strKeyRoot and m_strServers depend on the fields
    /// declared above them, so moving those fields below them would leave them built from null.
    /// </summary>
    private static readonly string m_strKeyCoreRoot = @"Software\Jaldenex\WorkSite\OffSite";
    /// <summary>
    /// A full path starting with HKEY_CURRENT_USER, as Registry.GetValue requires, whereas
    /// m_strServers stays relative for Registry.CurrentUser.OpenSubKey.
    /// </summary>
    private static readonly string m_strKeyRoot = Registry.CurrentUser.Name + @"\" + m_strKeyCoreRoot;
    private static readonly string m_strCommon = @"Software\Jaldenex\WorkSite\8.0\Common";
    private static readonly string m_strServers = m_strCommon + @"\Login\RegisteredServers";

    private static readonly string m_strInstallerCommon = @"Software\Jaldenex\WorkSite\Client\Common";

    /// <summary>
    /// Logs the values captured by load, not fresh registry reads. The thread count, chunk size and
    /// connections per server are printed only when they differ from their defaults.
    /// </summary>
    internal void LogRegistry()
    {
      var fourSpaces = "     ";
      log.Info (MMR.RegistrySettings);
      log.Info (fourSpaces + "Timeout: " + Timeout);
      log.Info (fourSpaces + "MaxRowsNonSearch: " + MaxRowsNonSearch);
      log.Info(fourSpaces + "OffsiteMaxRowsNonSearch: " + OffsiteMaxRowsNonSearch);
      log.Info(fourSpaces + "SyncLoopSleep: " + SyncLoopSleep);
      if (WorkerThreadCount != ms_defaultWorkerThreadCount)
        log.Info (fourSpaces + "WorkerThreadCount: " + WorkerThreadCount);
      if (ChunkSize != ms_defaultChunkSize)
        log.Info (fourSpaces + "ChunkSize: " + ChunkSize);
      if (ConnectionsPerServer != ms_defaultConnectionsPerServer)
        log.Info (fourSpaces + "ConnectionsPerServer: " + ConnectionsPerServer);
      log.Info (fourSpaces + "RepositoryLocation: " + RepositoryLocation);
      log.Info (fourSpaces + "DatabaseConnectionType: " + DatabaseConnectionType);
      log.Info (fourSpaces + "DatabaseServer: " + DatabaseServer);
      log.Info (fourSpaces + "DatabaseInstance: " + DatabaseInstance);
      log.Info (fourSpaces + "ServicePort: " + ServicePort);
      log.Info(fourSpaces + "EncryptContentEnabled: " + (EncryptContentEnabled ? "Y" : "N"));
      // Modes map 1 to CBC and 2 to CFB, and any other value is shown as CTR; since load rejects
      // anything outside 1..3, only 3 reaches that branch.
      log.Info(fourSpaces + "EncryptContentMode: " + (EncryptContentMode == 1 ? "CBC" : ( EncryptContentMode == 2 ? "CFB" : "CTR")));
      log.Info(fourSpaces + "EncryptContentKeySize: " + EncryptContentKeySize);

      if( Servers != null )
      { 
        foreach( var s in Servers )
        {
          log.Info (fourSpaces + "ServerName: " + s.ServerName);
          log.Info (fourSpaces + fourSpaces + "UserId: " + s.UserId);
          log.Info (fourSpaces + fourSpaces + "Local: " + s.Local.ToString());
          log.Info (fourSpaces + fourSpaces + "TrustedLogin: " + s.TrustedLogin.ToString());
          // Joins the server's databases with ", " only between entries; for example, [A, B]
          // prints "A, B".
          log.Info (fourSpaces + fourSpaces + "Databases: " + s.Databases.Aggregate (new bs <StringBuilder, bool> (new StringBuilder(), true), (p,s_) => new bs <StringBuilder, bool> ((p.first ? p.sb : p.sb.Append (", ")).Append (s_), false), p => p.sb.ToString()));
        }
      }
    }

    private static readonly string m_strOffsiteClientCoreRoot = @"Software\Jaldenex\WorkSite\Client\OffSite";
    private static readonly string m_strOffsite80ClientCoreRoot = @"Software\Jaldenex\WorkSite\8.0\OffSite";
    /// <summary>
    /// Unlike the other roots, this one is a literal full path under HKEY_CURRENT_USER.
    /// </summary>
    private static readonly string m_strLibBuilderRoot = @"HKEY_CURRENT_USER\Software\weldaVo\Work\10.0\Client\LibBuilder";
    private static readonly string m_strRecentDatabasesKey = "RecentDatabases";
    /// <summary>
    /// Concatenating Registry.LocalMachine uses its string form, the key name "HKEY_LOCAL_MACHINE",
    /// which gives the full path that Registry.GetValue expects.
    /// </summary>
    private static readonly string m_strHKLMOffsiteKeyRoot = Registry.LocalMachine + @"\" + m_strOffsiteClientCoreRoot;
    private static readonly string m_strHKLMOffsite80KeyRoot = Registry.LocalMachine + @"\" + m_strOffsite80ClientCoreRoot;
  }
}

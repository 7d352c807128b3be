/*
 * Answers questions about local document files and their sidecar profiles: whether a file is
 * read-only or locked, whether it belongs to the document store, whether its profile holds a
 * document id, whether it changed since the profile was written, and whether it is flagged to stay
 * out of check-in. Most checks build a fresh ExProfileClass on each call, test ProfileExists, then
 * call LoadFromFile before reading properties by key and heading, so no profile state is kept
 * between calls. Link, URL and comment-file checks work on the path string alone.
 * CheckNetworkState walks the native adapter list, and NewVersionRecord uses IsWorkSiteDocument as
 * its first gate.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;
using Com.Jaldenex.Worksite.IManExProfile;

namespace Com.weldaVo.WorkSiteLib
{
  public class FileUtil
  {
	#region Protected and Private Data

    /// <summary>
    /// Capacity, in characters, of the two buffers IsWorkSiteDocument passes to GetLongPathName.
    /// </summary>
    private const int LARGE_SIZE = 2048;
    /// <summary>
    /// Result code that CheckNetworkState compares against to learn that the first GetAdaptersInfo
    /// call needs a larger buffer.
    /// </summary>
    private const int ERROR_BUFFER_OVERFLOW = 111;
    /// <summary>
    /// Key and heading of the profile property that ShouldNotBeCheckedIn reads and that the Set and
    /// Unset methods write as "Y" or "N".
    /// </summary>
    private const string KEYNAME_SHOULDNOTBECHECKEDIN = "NOCHECKINONCLOSE";
    private const string HEADING_SHOULDNOTBECHECKEDIN = "IMANO2KCHECKIN";
    /// <summary>
    /// Folder name that must appear somewhere in the path, compared case-insensitively, for the
    /// file-based checks in IsWorkSiteDocument and DocumentHasProfile to pass.
    /// </summary>
    private const string PORTABLE_DIR = "NrPortbl";
    /// <summary>
    /// Heading under which the FILE, DOCID, DB, NUM and VER properties are read.
    /// </summary>
    private const string EXPROFILE_DOCPROF = "DOCPROF";

    /// <summary>
    /// Second heading for DOCID, tried only when the lookup under DOCPROF gives an empty id.
    /// </summary>
    private const string DOCUMENT_ID_HEADING = "DOCPRF";
    private const string EXPROFILE_DOCID = "DOCID";
    private const string EXPROFILE_FILE = "FILE";
    private const string EXPROFILE_DB = "DB";
    private const string EXPROFILE_NUM = "NUM";
    private const string EXPROFILE_VER = "VER";
    /// <summary>
    /// Folder names that IsDocumentReadOnlyLink expects two and three levels above the file name.
    /// </summary>
    private const string LINK_DIR = "Links";
    private const string NETRIGHT_DIR = "Netright";
		
	#endregion

	#region Constructors and Destructor
	#endregion


	#region Members
    /// <summary>
    /// Returns true only for an existing file whose attributes include ReadOnly. A null, empty or
    /// missing path returns false and does not throw.
    /// </summary>
    public bool IsReadOnly(string sFileName)
    {
      if(sFileName == null || sFileName.Length == 0)
      {
        return false;
      }
      if(!File.Exists(sFileName))
      {
        return false;
      }
      if((File.GetAttributes(sFileName) & FileAttributes.ReadOnly) != 0)
      {
        return true;
      }

      return false;
    }

    /// <summary>
    /// Probes the file by opening it for reading with FileShare.None. Any exception counts as "in
    /// use", so a missing file, a bad path or denied access also return true, not only a sharing
    /// conflict.
    /// </summary>
    public bool IsFileInUse(string fileName)
    {
        FileStream fileStream = null;

        try
        {
            fileStream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.None);
        }

        catch
        {
            return true;
        }

        finally
        {
            // Closing the probe handle here keeps this check from leaving the file locked itself.
            if (fileStream != null)
                fileStream.Close();
        }

        return false;
    }


					/// <summary>
					/// Finds the ".mhc" comment file beside a document by dropping its extension
					/// and then one ".tmp" suffix if present. For example, "C:\a\memo.tmp.docx"
					/// becomes "C:\a\memo", and "C:\a\memo.mhc" is returned only if that file
					/// exists. A null name throws.
					/// </summary>
					public string GetCommentFile(string sFileName)
    {
      string sCommentFileName = null;
      int nPos = 0;
      // The search is for the last dot in the whole path, and a dot at position 0 does not count,
      // so ".docx" alone gives no stem.
      if((nPos = sFileName.LastIndexOf("."))>0)
      {
        sCommentFileName = sFileName.Substring(0,nPos);
      }
      // Without a usable dot the name is returned with ".mhc" appended and no existence check; for
      // example, "memo" gives "memo.mhc".
      if(sCommentFileName==null || sCommentFileName.Length==0)
      {
        return sFileName+".mhc";
      }
      nPos = sCommentFileName.LastIndexOf(".");
      // Only a trailing ".tmp" is removed, compared case-insensitively, so "memo.TMP" also becomes
      // "memo".
      if(nPos>0 && sCommentFileName.Substring(nPos).ToLower().Equals(".tmp"))
      {
        sCommentFileName = (sCommentFileName.Substring(0,nPos));
      }
      if(System.IO.File.Exists(sCommentFileName+".mhc"))
      {
        return sCommentFileName+".mhc";
      }
      // An empty string, not null, tells the caller that no comment file exists.
      return "";
    }

    /// <summary>
    /// Reaches its answer in up to three stages. The first is the file test below. The second is a
    /// profile test that returns true at once when the profile's FILE property and sFileName
    /// resolve to the same long path. The last runs only if the result is still false: a
    /// coauthoring-URL test whose result becomes the answer. Exceptions are logged, published and
    /// shown to the user, and then the coauthoring stage still runs.
    /// </summary>
    public bool IsWorkSiteDocument(string sFileName)
    {
      bool bIsWorkSiteDocument = false;
      try
      {
        LogHelper.Debug("IsWorkSiteDocument (weakened version) 01 " + sFileName);
        bool isFileExisted = false;
        bool isFilePrfExisted = false;
        bool isPortableProfileNameConfirmed = false;

        ExProfileClass exProfileClass = new ExProfileClass();
        if (!string.IsNullOrWhiteSpace(sFileName))
        {
          isFileExisted = File.Exists(sFileName);
          if (isFileExisted)
          {
            // Both sides are lowered, so the folder test ignores case, and it matches anywhere in
            // the full path, including inside a longer folder or file name.
            isPortableProfileNameConfirmed = sFileName.ToLower().Contains(PORTABLE_DIR.ToLower());
            LogHelper.Debug("FileUtil IsWorkSiteDocument file exists");
          }
          else{
            LogHelper.Debug("FileUtil IsWorkSiteDocument file is missing");
          }
          // ChangeExtension replaces only the last extension, so "C:\NrPortbl\x\memo.docx" is
          // paired with "C:\NrPortbl\x\memo.prf". A name with no extension gains ".prf".
          string filePrfPathName = Path.ChangeExtension(sFileName, ".prf");
          isFilePrfExisted = File.Exists(filePrfPathName);
          if (isFilePrfExisted)
          {
              LogHelper.Debug("FileUtil IsWorkSiteDocument file exists " + filePrfPathName);
              string sLines = string.Empty;
              try
              {
                using (StreamReader sr = new StreamReader(filePrfPathName, true))
                {
                  // The .prf text is read only so that it can be logged. A read failure is logged
                  // and does not change isFilePrfExisted.
                  sLines = sr.ReadToEnd();
                }
                LogHelper.Debug(sLines);
              }
              catch(Exception e)
              {
                LogHelper.Debug("FileUtil IsWorkSiteDocument error " + e.Message);
              }
          }
          else
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument file is missing " + filePrfPathName);
          }
          // All three conditions must hold: the document exists, its .prf exists, and its path
          // contains the portable folder name.
          bIsWorkSiteDocument = isFileExisted && isFilePrfExisted && isPortableProfileNameConfirmed;
          LogHelper.Debug("FileUtil IsWorkSiteDocument (weakened) bIsWorkSiteDocument1 = " + bIsWorkSiteDocument.ToString());
        }
      
        // The profile lookup runs even when the name was blank, and it sits inside the outer try,
        // so failures here go to the catch that shows the error dialog.
        if (exProfileClass.ProfileExists(sFileName))
        {
          LogHelper.Debug("FileUtil IsWorkSiteDocument 02 ");
          exProfileClass.LoadFromFile(sFileName, false);
          if (exProfileClass != null && exProfileClass.DocId != null)
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument DocId " + exProfileClass.DocId.ToString());
          }
          else
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument DocId is null");
          }
          object oFileProperty = String.Empty;
          exProfileClass.GetAdditionalProp(EXPROFILE_FILE, ref oFileProperty, EXPROFILE_DOCPROF);
          if (oFileProperty != null)
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument oFileProperty EXPROFILE_DOCPROF " + oFileProperty.ToString());
          }
          else
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument oFileProperty EXPROFILE_DOCPROF is null ");
          }
          StringBuilder sbLongPathPrf = new StringBuilder(LARGE_SIZE);
          // The Win32 GetLongPathName expands short 8.3 path segments, so two spellings of one
          // path can compare equal. A zero result is treated as failure by the test below.
          uint res = NativeMethods.GetLongPathName(Convert.ToString(oFileProperty),
                                          sbLongPathPrf, (UInt32)sbLongPathPrf.Capacity);
          if (sbLongPathPrf != null)
          {
            try
            {
              LogHelper.Debug("FileUtil IsWorkSiteDocument sbLongPathPrf " + sbLongPathPrf.ToString());
            }
            catch
            {
            }
          }
          StringBuilder isbLongPath = new StringBuilder(LARGE_SIZE);
          uint son = NativeMethods.GetLongPathName(sFileName,
                                          isbLongPath, (UInt32)isbLongPath.Capacity);
          if (isbLongPath != null)
          {
            try
            {
              LogHelper.Debug("FileUtil IsWorkSiteDocument isbLongPath " + isbLongPath.ToString());
            }
            catch
            {
            }
          }
          // The paths are compared only when both expansions returned a nonzero length. Otherwise
          // the method goes on to the DOCID lookups.
          if ((res > 0) && (son > 0))
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument x2 ");
            // The comparison ignores case, as Windows paths do.
            if (isbLongPath.ToString().ToLower().Equals(sbLongPathPrf.ToString().ToLower()))
            {
              LogHelper.Debug("FileUtil IsWorkSiteDocument2 return true");
              return true;
            }
            LogHelper.Debug("FileUtil IsWorkSiteDocument2 first check false");
          }

          object oDocId_2 = String.Empty;
          exProfileClass.GetAdditionalProp(EXPROFILE_DOCID, ref oDocId_2, EXPROFILE_DOCPROF);
          if (oDocId_2 != null)
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument oDocId_2 " + oDocId_2.ToString());
          }
          else
          {
            LogHelper.Debug("FileUtil IsWorkSiteDocument oDocId_2 is null ");
          }

          // When the DOCPROF heading gives an empty id, the lookup is repeated under the DOCPRF
          // heading.
          if (string.IsNullOrEmpty(oDocId_2.ToString()))
          {
            Boolean bIsWorkSiteDocument3 = false;
            exProfileClass.GetAdditionalProp(EXPROFILE_DOCID, ref oDocId_2, DOCUMENT_ID_HEADING);
            bIsWorkSiteDocument3 = ((String.IsNullOrEmpty(oDocId_2.ToString())) == false);
            if (oDocId_2 != null)
            {
              LogHelper.Debug("FileUtil IsWorkSiteDocument oDocId_3 DOCUMENT_ID_HEADING" + oDocId_2.ToString());
            }
            else
            {
              LogHelper.Debug("FileUtil IsWorkSiteDocument oDocId_3 DOCUMENT_ID_HEADING is null ");
            }
          }
        }
        else
        {
          LogHelper.Debug("FileUtil IsWorkSiteDocument ProfileExists false ");
        }
      }
      catch(Exception e)
      {
        // The user sees the exception type, message and full stack trace. The method does not
        // rethrow and goes on to the coauthoring stage.
        LogHelper.Debug("FileUtil IsWorkSiteDocument error " + e.Message);
        LogHelper.PublishException(ExceptionType.Errors, e, string.Empty);
					
                  using (new EnableThemingInScope(true))
                  {
							WSMessageBox.Show(Properties.Resources.ERROR_DOCPROFILE, e.GetType().ToString()+
                                          Environment.NewLine+e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                  }
      }

      // Any earlier false result, including one left by an exception, is replaced by the outcome
      // of the coauthoring-URL test.
      if (bIsWorkSiteDocument == false)
      {
        bool isCoauthoredFile = IsCoauthoredFile(sFileName);
        LogHelper.Debug("IsWorkSiteDocument (weakened version) IsCoauthoredFile: " + isCoauthoredFile.ToString() + " " + sFileName);
        bIsWorkSiteDocument = isCoauthoredFile;
      }
      LogHelper.Debug("IsWorkSiteDocument (weakened version): " + bIsWorkSiteDocument.ToString() + " " + sFileName);
      return bIsWorkSiteDocument;
    }

    internal static bool IsCoauthoredFile(string fullName)
    {
        LogHelper.Debug("FileUtil.IsCoauthoredFile " + fullName);
      try
      {
        string lowerFullName = fullName.ToLowerInvariant();

        if (lowerFullName.StartsWith("http:") || lowerFullName.StartsWith("https:"))
        {
          if (lowerFullName.Contains("importable"))
          {
            LogHelper.Debug("FileUtil.IsCoauthoredFile true: " + fullName);
            return true;
          }
        }
      }
      catch (Exception ex)
      {
        LogHelper.PublishException(ExceptionType.Errors, ex, string.Empty);
      }
      LogHelper.Debug("FileUtil.IsCoauthoredFile  false " + fullName);

      return false;
    }
    /// <summary>
    /// Returns the profile's Description, or its Name when Description is null or empty. The result
    /// is an empty string when no profile exists or when any step throws.
    /// </summary>
    public string GetDocumentDescription(string sFileName)
    {
        string desc = string.Empty;
      try
      {
        ExProfileClass exProfileClass = new ExProfileClass();
        if (exProfileClass.ProfileExists(sFileName))
        {
          exProfileClass.LoadFromFile(sFileName, false);
          desc = exProfileClass.Description;
          if(string.IsNullOrEmpty(desc))
          {
            desc = exProfileClass.Name;
          }
        }
      }
      catch
      {
      }

      return desc;
    }

    /// <summary>
    /// ORs two separate results. The first comes from the files: the document and its .prf exist,
    /// and the path contains the portable folder name unless the name passes the coauthoring-URL
    /// test. The second comes from the profile: it exists and has a non-empty DOCID under DOCPROF
    /// or, failing that, under DOCPRF.
    /// </summary>
    public bool DocumentHasProfile(string strNameOfDocumentToCheck)
    {
      LogHelper.Debug("FileUtil DocumentHasProfile 01 " + strNameOfDocumentToCheck);

      bool bDocumentHasProfile1 = false;
      bool bDocumentHasProfile2 = false;

      bool isFileExisted = false;
      bool isFilePrfExisted = false;
      bool isPortableProfileNameConfirmed = false;
      try
      {
        ExProfileClass exProfileClass;
        if (!string.IsNullOrWhiteSpace(strNameOfDocumentToCheck))
        {
          isFileExisted = File.Exists(strNameOfDocumentToCheck);
          if (isFileExisted)
          {
            isPortableProfileNameConfirmed = strNameOfDocumentToCheck.ToLower().Contains(PORTABLE_DIR.ToLower());
            LogHelper.Debug("FileUtil DocumentHasProfile file exists");
          }
          else
          {
            LogHelper.Debug("FileUtil DocumentHasProfile file is missing");
          }
          string filePrfPathName = Path.ChangeExtension(strNameOfDocumentToCheck, ".prf");
          isFilePrfExisted = File.Exists(filePrfPathName);
          if (isFilePrfExisted)
          {
            LogHelper.Debug("FileUtil DocumentHasProfile file exists " + filePrfPathName);
            string sLines = string.Empty;
            try
            {
              using (StreamReader sr = new StreamReader(filePrfPathName, true))
              {
                sLines = sr.ReadToEnd();
              }
              LogHelper.Debug(sLines);
            }
            catch (Exception e)
            {
              LogHelper.Debug("FileUtil DocumentHasProfile error " + e.Message);
            }
          }
          else
          {
            LogHelper.Debug("FileUtil DocumentHasProfile file is missing " + filePrfPathName);
          }
          // For coauthored names the portable-folder requirement is dropped; both files must still
          // exist.
          if (IsCoauthoredFile(strNameOfDocumentToCheck))
          {
           bDocumentHasProfile1 = isFileExisted && isFilePrfExisted;
          }
          else
          {
            bDocumentHasProfile1 = isFileExisted && isFilePrfExisted && isPortableProfileNameConfirmed;
          }
          
          LogHelper.Debug("FileUtil DocumentHasProfile bDocumentHasProfile1 = " + bDocumentHasProfile1.ToString());
        }
      
      
        // This stage runs whatever the first stage found, including for a blank name, so a name
        // that fails the file test can still pass on its profile.
        exProfileClass = new ExProfileClass();
        if(exProfileClass.ProfileExists(strNameOfDocumentToCheck))
        {
          LogHelper.Debug("FileUtil DocumentHasProfile 02 ");
          exProfileClass.LoadFromFile(strNameOfDocumentToCheck, false);
                if (exProfileClass != null && exProfileClass.DocId != null)
          {
            LogHelper.Debug("FileUtil DocumentHasProfile DocId " + exProfileClass.DocId.ToString());
				  }
				  else
				  {
            LogHelper.Debug("FileUtil DocumentHasProfile DocId is null");
          }
          object oDocId_2 = String.Empty;
          exProfileClass.GetAdditionalProp(EXPROFILE_DOCID, ref oDocId_2, EXPROFILE_DOCPROF);
          if (oDocId_2 != null)
          {
            LogHelper.Debug("FileUtil DocumentHasProfile oDocId_2 " + oDocId_2.ToString());
          }
          else
          {
            LogHelper.Debug("FileUtil DocumentHasProfile oDocId_2 is null ");
          }
          // Convert.ToString turns null into an empty string, so a missing id counts as "no
          // profile" here and does not throw.
          bDocumentHasProfile2 = ((String.IsNullOrEmpty(Convert.ToString(oDocId_2))) == false);

          LogHelper.Debug("FileUtil DocumentHasProfile first bDocumentHasProfile2 = " + bDocumentHasProfile2.ToString());

          if (bDocumentHasProfile2 == false)
          {
            // The same oDocId_2 is passed by ref for the second heading, so the result below
            // reflects whatever the DOCPRF lookup leaves in it.
            exProfileClass.GetAdditionalProp(EXPROFILE_DOCID, ref oDocId_2, DOCUMENT_ID_HEADING);
            bDocumentHasProfile2 = ((String.IsNullOrEmpty(Convert.ToString(oDocId_2))) == false);

            if (oDocId_2 != null)
            {
              LogHelper.Debug("FileUtil DocumentHasProfile oDocId_3 " + oDocId_2.ToString());
            }
            else
            {
              LogHelper.Debug("FileUtil DocumentHasProfile oDocId_3 is null ");
            }

            LogHelper.Debug("FileUtil DocumentHasProfile last bDocumentHasProfile2 = " + bDocumentHasProfile2.ToString());
        }
        }
        else
				{ 
          LogHelper.Debug("FileUtil DocumentHasProfile ProfileExists false ");
        }
      }
      catch(Exception e)
      {
        LogHelper.Debug("FileUtil DocumentHasProfile error " + e.Message);
        LogHelper.PublishException(ExceptionType.Errors, e, string.Empty);
					
                  using (new EnableThemingInScope(true))
                  {
							WSMessageBox.Show(Properties.Resources.ERROR_DOCPROFILE, e.GetType().ToString()+
                Environment.NewLine+e.Message,
                        ExceptionHelper.GetCompleteStackTrace(e));
                  }
      }

      // Either route is enough. If an exception occurs after the file stage, the file result still
      // counts.
      return (bDocumentHasProfile1 || bDocumentHasProfile2);
    }

    /// <summary>
    /// Recognises a path shaped like ...\Netright\Links\&lt;any
    /// folder&gt;\&lt;digits&gt;_&lt;digits&gt;[.ext], with folder names compared ignoring case.
    /// For example, "C:\Netright\Links\v1\123_4.nrl" splits into five segments, and its name
    /// reduces to "123" and "4", so the result is true. The path is split only on backslashes, and
    /// a null path throws.
    /// </summary>
    public bool IsDocumentReadOnlyLink(string strFilenameOfLinkToCheck)
    {
      string[] arrDirectories=null;
      arrDirectories = strFilenameOfLinkToCheck.Split('\\');
            string strFileName = string.Empty;
            string strLinksDir = string.Empty;
            string strVersionDir = string.Empty;
            string strNetrightDir = string.Empty;
      // With four or fewer segments the folder strings stay empty, the folder test below fails,
      // and the result is false.
      if(arrDirectories.Length>3)
      {
        strFileName = arrDirectories[arrDirectories.GetUpperBound(0)];
        strVersionDir = arrDirectories[arrDirectories.GetUpperBound(0) - 1];
        strLinksDir = arrDirectories[arrDirectories.GetUpperBound(0) - 2];
        strNetrightDir = arrDirectories[arrDirectories.GetUpperBound(0) - 3];
      }
      if (strLinksDir.Equals(LINK_DIR, StringComparison.OrdinalIgnoreCase) &&
          strNetrightDir.Equals(NETRIGHT_DIR, StringComparison.OrdinalIgnoreCase))
      {
        // We have a link in the Links subdir of either Readonly or NetRight.
        // But we also need to make sure that the file name consists of
        // digits, followed by an underscore and more digits.
                string strNakedFilename = string.Empty;
        if (strFileName.Contains("."))
        {
          // Everything from the first dot is removed, so "12_3.v2.doc" becomes "12_3".
          strNakedFilename = strFileName.Substring(0, strFileName.IndexOf("."));
        }
        else
        {
            strNakedFilename = strFileName;
        }
                string strLeftPart = string.Empty;
                string strRightPart = string.Empty;
        if (strNakedFilename.Length > 0)
        {
          // Only the first two underscore parts are tested, so "12_3_x" gives "12" and "3" and
          // passes. A name without an underscore fails.
          String[] strLeftAndRightParts = strNakedFilename.Split('_');
          if (strLeftAndRightParts.Length > 1)
          {
            strLeftPart = strLeftAndRightParts[0];
            strRightPart = strLeftAndRightParts[1];
            if (IsNumeric(strLeftPart) && IsNumeric(strRightPart))
            {
              return true;
            }
          }
        }					
      }
      return false;
    }

            /// <summary>
            /// Returns true when every character is a digit by Char.IsDigit, which accepts any
            /// Unicode decimal digit, not only 0-9. Null returns false, but an empty string returns
            /// true because the loop never runs, so a link named "_5" passes the test in
            /// IsDocumentReadOnlyLink.
            /// </summary>
            internal static bool IsNumeric(string str)
        {
            if (str == null)
            {
                return false;
            }
            bool isNumeric = true;
            int n = 0;
            while (n < str.Length)
            {
                if (!Char.IsDigit(str, n++))
                {
                    isNumeric = false;
                    break;
                }
            }

            return isNumeric;
        }

		public bool CheckNetworkState()
		{
			int structSize = Marshal.SizeOf(typeof(NativeMethods.IP_ADAPTER_INFO));
			IntPtr pArray = Marshal.AllocHGlobal(new System.IntPtr(structSize));

			// structSize holds room for one entry. When the adapter list needs more,
			// GetAdaptersInfo returns ERROR_BUFFER_OVERFLOW and writes the required byte count
			// back into structSize. Success or that result leads to the scan below; any other first
			// result returns false.
			int ret = NativeMethods.GetAdaptersInfo(pArray, ref structSize);

			if(ret == ERROR_BUFFER_OVERFLOW) // ERROR_BUFFER_OVERFLOW == 111
			{
				// Buffer was too small, reallocate the correct size for the buffer.
				pArray = Marshal.ReAllocHGlobal(pArray, new System.IntPtr(structSize));
				ret = NativeMethods.GetAdaptersInfo(pArray, ref structSize);
				// A failure on the second call throws InvalidOperationException after freeing the
				// buffer, whereas a failure on the first call, other than overflow, returns false.
				if(ret != 0)
				{
					Marshal.FreeHGlobal(pArray);
					throw new System.InvalidOperationException("GetAdaptersInfo failed: " + ret);
				}
			}
			else if(ret != 0)
			{
				Marshal.FreeHGlobal(pArray);
				return false;
			}

			// Make a copy of the original IntPtr to be able to deallocate it at the end.
			IntPtr pArrayOrig = pArray; 
			try
			{
				// Adapters form a native linked list inside the buffer, followed through each
				// entry's Next pointer until it is zero.
				while(pArray != System.IntPtr.Zero)
				{
					NativeMethods.IP_ADAPTER_INFO adptInfo;
					adptInfo = (NativeMethods.IP_ADAPTER_INFO)Marshal.PtrToStructure(pArray, typeof(NativeMethods.IP_ADAPTER_INFO));
                
					NativeMethods.IP_ADDR_STRING ipAddrsList = adptInfo.GatewayList;
					IntPtr pIpAddrsList=System.IntPtr.Zero;

					// The gateway entry is embedded in the adapter struct, so it is copied into
					// its own small block. That gives the inner loop a non-zero starting pointer;
					// later entries are read through Next pointers into the native buffer.
					pIpAddrsList = Marshal.AllocHGlobal(new System.IntPtr(Marshal.SizeOf(typeof(NativeMethods.IP_ADDR_STRING))));
					IntPtr pIpAddrsListOrig = pIpAddrsList;
					Marshal.StructureToPtr(ipAddrsList, pIpAddrsList, true);                

					while(pIpAddrsList != System.IntPtr.Zero)
					{
						if(!ipAddrsList.IpAddress.Address.Equals("0.0.0.0") && 
							!ipAddrsList.IpAddress.Address.ToString().Equals(""))
						{
							NativeMethods.IP_ADDR_STRING ipAddrStrsList = adptInfo.IpAddressList;
							IntPtr pIpAddrStrsList=System.IntPtr.Zero;

							pIpAddrStrsList = Marshal.AllocHGlobal(new System.IntPtr(Marshal.SizeOf(typeof(NativeMethods.IP_ADDR_STRING))));
							IntPtr pIpAddrStrsListOrig = pIpAddrStrsList;
							Marshal.StructureToPtr(ipAddrStrsList, pIpAddrStrsList, true);      

							while(pIpAddrStrsList != System.IntPtr.Zero)
							{
								if(!ipAddrStrsList.IpAddress.Address.ToString().Equals("0.0.0.0"))
								{
									// Before returning early, the two copied blocks are freed
									// here; the adapter buffer is freed by the finally block.
									Marshal.FreeHGlobal(pIpAddrsListOrig);
									Marshal.FreeHGlobal(pIpAddrStrsListOrig);
									return true;
								}
								pIpAddrStrsList = ipAddrStrsList.Next;
								if(pIpAddrStrsList == System.IntPtr.Zero)
								{
									break;
								}
								ipAddrStrsList = (NativeMethods.IP_ADDR_STRING)Marshal.PtrToStructure(pIpAddrStrsList, typeof(NativeMethods.IP_ADDR_STRING));
							}
							Marshal.FreeHGlobal(pIpAddrStrsListOrig);
						}
						pIpAddrsList = ipAddrsList.Next;
						if(pIpAddrsList == System.IntPtr.Zero)
						{
							break;
						}
						ipAddrsList = (NativeMethods.IP_ADDR_STRING)Marshal.PtrToStructure(pIpAddrsList, typeof(NativeMethods.IP_ADDR_STRING));
					}
					Marshal.FreeHGlobal(pIpAddrsListOrig);

					pArray = adptInfo.Next;
				} // while(pArray != System.IntPtr.Zero)
			}
			finally
			{
				// The finally block also runs on the early return above, so the adapter buffer is
				// always released.
				Marshal.FreeHGlobal(pArrayOrig);
				pArray=System.IntPtr.Zero;
			}
			return false;
		}

				/// <summary>
				/// Parses "year-month-day" with an optional "Thour:minute:second" part by cutting
				/// the string at '-', 'T' and ':'. Time parts that are missing stay 0, and null
				/// returns DateTime.Now. A string without two dashes throws, as do non-numeric
				/// parts or an invalid calendar value when the DateTime is built. The result has
				/// Kind Unspecified, and no zone conversion is applied.
				/// </summary>
				private DateTime ConvertToLocalModifiedTime(string sDateTime)
		{
      if(sDateTime == null)
      {
        return DateTime.Now;
      }
      int nPos1 = sDateTime.IndexOf("-");
      if(nPos1<0)
      {
        throw new Exception("Unable to convert "+sDateTime+" to UTC format: Unrecognized format.");
      }
      // YEAR
      int nYear = (int)Convert.ChangeType(sDateTime.Substring(0,nPos1),typeof(int));
      string sMonthAndDateTime = sDateTime.Substring(nPos1+1);
      nPos1 = sMonthAndDateTime.IndexOf("-");
      if(nPos1<0)
      {
        throw new Exception("Unable to convert "+sDateTime+" to UTC format: Unrecognized format.");
      }
      // MONTH
      int nMonth = (int)Convert.ChangeType(sMonthAndDateTime.Substring(0,nPos1),typeof(int));
      sMonthAndDateTime = sMonthAndDateTime.Substring(nPos1+1);
      int nDate=0;
      int nHour=0;
      int nMin=0;
      int nSec=0;
      int nPos2 = sMonthAndDateTime.IndexOf("T");
      if(nPos2<0)
      {			
        // DATE
        nDate = (int) Convert.ChangeType(sMonthAndDateTime,typeof(int));
      }
      else
      {
        // DATE
        nDate = (int) Convert.ChangeType(sMonthAndDateTime.Substring(0,nPos2),typeof(int));
        sMonthAndDateTime = sMonthAndDateTime.Substring(nPos2+1);

        // HOUR
        nPos2 = sMonthAndDateTime.IndexOf(":");
        // Each colon-separated part is read only if a colon follows it. With "T10:30" the hour
        // becomes 10, the remaining "30" has no colon, so minutes stay 0 and 30 is parsed as
        // seconds.
        if(nPos2>=0)
        {
          nHour = (int) Convert.ChangeType(sMonthAndDateTime.Substring(0,nPos2),typeof(int));
          sMonthAndDateTime = sMonthAndDateTime.Substring(nPos2+1);
        }

        // MINUTES
        nPos2 = sMonthAndDateTime.IndexOf(":");
        if(nPos2>=0)
        {
          nMin = (int) Convert.ChangeType(sMonthAndDateTime.Substring(0,nPos2),typeof(int));
          sMonthAndDateTime = sMonthAndDateTime.Substring(nPos2+1);
        }
        if(sMonthAndDateTime.Length>0)
        {
          nSec = (int) Convert.ChangeType(sMonthAndDateTime,typeof(int));
        }

      }
      return (new DateTime(nYear,nMonth,nDate,nHour,nMin,nSec));			

		}


    /// <summary>
    /// Compare the dates held in a file's work from/worksite profile with
    /// the actual date and time from the physical file.
    /// </summary>
    /// <param name="strDocFullFileName">The full pathname of the file whose 
    /// profile is to be checked.</param>
    /// <returns>-1 on error, 1 if profile time differs from physical file time, 
    /// 0 if the two are equal</returns>
    public int IsWorkSiteFileModified(string strDocFullFileName)
    {
      // The result stays -1 for a blank path, a missing file or a file without a profile.
      int nRetVal = -1;


      if(strDocFullFileName==null || strDocFullFileName.Length==0)
      {
        return nRetVal;
      }
      if(!File.Exists(strDocFullFileName))
      {
        return nRetVal;
      }

      FileInfo fileInfo = new FileInfo(strDocFullFileName);
      if(fileInfo==null)
      {
        return nRetVal;
      }

      DateTime physLastWriteTimeUtc = fileInfo.LastWriteTimeUtc;

				ExProfileClass exProfileClass = new ExProfileClass();
      if(!exProfileClass.ProfileExists(strDocFullFileName))
      {
        return nRetVal;
      }
        
      exProfileClass.LoadFromFile(strDocFullFileName, false);
      DateTime editDate = exProfileClass.EditDate;
      DateTime editTime = exProfileClass.EditTime;

      // Joins the calendar date from EditDate with the clock time, including milliseconds, from
      // EditTime.
      DateTime prfLocalDateTime = new DateTime(editDate.Year,editDate.Month,editDate.Day,editTime.Hour,
        editTime.Minute,editTime.Second,editTime.Millisecond);

      DateTime today = System.DateTime.Now;
      // Moves the profile time by an hour when daylight saving differs between now and the profile
      // time. For example, a time recorded outside DST is moved back one hour when the check runs
      // during DST, and a DST time is moved forward one hour when the check runs outside DST.
      if(today.IsDaylightSavingTime() && !prfLocalDateTime.IsDaylightSavingTime())
      {
        prfLocalDateTime = prfLocalDateTime.AddHours(-1);
      }
      else
      {
        today = System.DateTime.Now;
        if(!today.IsDaylightSavingTime())
        {
          if(prfLocalDateTime.IsDaylightSavingTime())
          { 
            prfLocalDateTime = prfLocalDateTime.AddHours(1);
          }
        }
      }
      // An Unspecified DateTime is treated as local time by ToUniversalTime.
      DateTime prfLastWriteTime = prfLocalDateTime.ToUniversalTime();



      // Equality here is exact to the tick, so any difference in seconds or milliseconds falls
      // through to the looser test below.
      if(prfLastWriteTime==physLastWriteTimeUtc)
      {
        nRetVal = 0;
      }
      else
      {
        nRetVal = 1;

        if(exProfileClass==null)
        {
          exProfileClass = new ExProfileClass();
        }
        // The profile is loaded again, and LastSavedTimeUtc is read from the LOCAL-TIME heading as
        // a second source for the save time.
        if(exProfileClass.ProfileExists(strDocFullFileName))
        {			
          exProfileClass.LoadFromFile(strDocFullFileName, false);
          object oLastSavedTimeUtc = default(System.DateTime);
          exProfileClass.GetAdditionalProp("LastSavedTimeUtc", ref oLastSavedTimeUtc, "LOCAL-TIME");
          if(oLastSavedTimeUtc!=null)
          {
            // Convert.ChangeType turns the property into a DateTime and parses it with the current
            // culture if it is a string. A value that cannot be converted throws out of this
            // method.
            DateTime lastSavedUtc = (System.DateTime)Convert.ChangeType(oLastSavedTimeUtc, typeof(System.DateTime));
            // Accepts the file as unchanged when date, hour and minute match and the seconds
            // differ by at most 1. For example, 10:15:30 against 10:15:31 gives 0, but 10:15:59
            // against 10:16:00 differs in the minute and stays 1.
            if(lastSavedUtc.Date==physLastWriteTimeUtc.Date &&
              lastSavedUtc.Hour==physLastWriteTimeUtc.Hour &&
              lastSavedUtc.Minute==physLastWriteTimeUtc.Minute &&
              (lastSavedUtc.Second-physLastWriteTimeUtc.Second)<2 &&
              (lastSavedUtc.Second-physLastWriteTimeUtc.Second)>-2)
            {
              LogHelper.Debug("FileUtil::IsFileModified to false");
              nRetVal = 0;
            }
            LogHelper.Debug("FileUtil::IsFileModified LastSavedTimeUtc from LOCAL-TIME profile =" + oLastSavedTimeUtc.ToString());  
          }
        }
      }
      if (nRetVal == 1)
      {
        LogHelper.Debug("FileUtil::IsFileModified to true");
      }
      else
        if (nRetVal == 0)
        {
          LogHelper.Debug("FileUtil::IsFileModified to false");
        }
      return nRetVal;
    }



    /// <summary>
    /// Returns true only when a profile exists and the flag equals "Y", ignoring case. Any other
    /// value, a missing profile or any exception, including a null property value at ToString,
    /// gives false.
    /// </summary>
    public bool ShouldNotBeCheckedIn(string strNameOfFileToCheck)
    {

      try
      {
        ExProfileClass exProfileClass = new ExProfileClass();
        if(exProfileClass.ProfileExists(strNameOfFileToCheck))
        {
          exProfileClass.LoadFromFile(strNameOfFileToCheck, false);
          string sShouldNotCheckInContents = string.Empty;
                    object o = sShouldNotCheckInContents;
          exProfileClass.GetAdditionalProp(KEYNAME_SHOULDNOTBECHECKEDIN,ref o,HEADING_SHOULDNOTBECHECKEDIN);
                        sShouldNotCheckInContents = o.ToString();
            if(!string.IsNullOrEmpty(sShouldNotCheckInContents) &&
              String.Compare(sShouldNotCheckInContents,"Y",StringComparison.OrdinalIgnoreCase)==0)
            {
              return true;
            }
        }
      }
      catch
      {
      }

      return false;
    }

    /// <summary>
    /// Sets the flag to "Y" that ShouldNotBeCheckedIn tests. It returns true also when no profile
    /// exists and nothing was set, and false only when a call throws.
    /// </summary>
    public bool SetShouldNotBeCheckedIn(string SourceFilename)
    {

      try
      {
        ExProfileClass exProfileClass = new ExProfileClass();
        if(exProfileClass.ProfileExists(SourceFilename))
        {

          exProfileClass.LoadFromFile(SourceFilename, false);
          exProfileClass.SetAdditionalProp(KEYNAME_SHOULDNOTBECHECKEDIN,"Y",HEADING_SHOULDNOTBECHECKEDIN);

        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Sets the flag to "N", which ShouldNotBeCheckedIn reads as false. As with the setter, a
    /// missing profile still returns true, and only an exception returns false.
    /// </summary>
    public bool UnsetShouldNotBeCheckedIn(string SourceFilename)
    {

      try
      {
        ExProfileClass exProfileClass = new ExProfileClass();
        if(exProfileClass.ProfileExists(SourceFilename))
        {
          exProfileClass.LoadFromFile(SourceFilename,false);
          exProfileClass.SetAdditionalProp(KEYNAME_SHOULDNOTBECHECKEDIN,"N",HEADING_SHOULDNOTBECHECKEDIN);
        }
      }
      catch
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Returns true for two different paths that both pass IsWorkSiteDocument and whose profiles
    /// name the same library (DB, ignoring case), the same document number and different versions.
    /// </summary>
    public bool NewVersionRecord(string firstFileNameToCompare,string strSecondNameToCompare)
    {
      // The same path in both arguments, ignoring case, is never a new version record.
      if(String.Compare(firstFileNameToCompare,strSecondNameToCompare,StringComparison.OrdinalIgnoreCase)==0)
      {
        return false;
      }
      // Each IsWorkSiteDocument call can show its own error dialog, and both run before the
      // empty-name test below.
      if(!IsWorkSiteDocument(firstFileNameToCompare) ||
        !IsWorkSiteDocument(strSecondNameToCompare))
      {
        return false;
      }
            if (string.IsNullOrEmpty(firstFileNameToCompare) ||
                string.IsNullOrEmpty(strSecondNameToCompare))
            {
				return false;
			}


      try
      {
        ExProfileClass exProfileClass1 = new ExProfileClass();
        ExProfileClass exProfileClass2 = new ExProfileClass();

        if(exProfileClass1.ProfileExists(firstFileNameToCompare) &&
          exProfileClass2.ProfileExists(strSecondNameToCompare))
        {
          exProfileClass1.LoadFromFile(firstFileNameToCompare,false);
          exProfileClass2.LoadFromFile(strSecondNameToCompare,false);
          object oLibrary1 = string.Empty;
          object oLibrary2 = string.Empty;
          exProfileClass1.GetAdditionalProp(EXPROFILE_DB, ref oLibrary1, EXPROFILE_DOCPROF);
          exProfileClass2.GetAdditionalProp(EXPROFILE_DB, ref oLibrary2, EXPROFILE_DOCPROF);
          if(String.Compare(oLibrary1.ToString(),oLibrary2.ToString(),StringComparison.OrdinalIgnoreCase)==0)
          {
            object oDocNum1 = 0;
            object oDocNum2 = 1;
            exProfileClass1.GetAdditionalProp(EXPROFILE_NUM, ref oDocNum1, EXPROFILE_DOCPROF);
            exProfileClass2.GetAdditionalProp(EXPROFILE_NUM, ref oDocNum2, EXPROFILE_DOCPROF);
            // The (int) casts unbox, so a NUM or VER value stored as any type other than int
            // throws, and the empty catch turns that into false.
            if((int)oDocNum1==(int)oDocNum2)
            {
              object oDocVer1 = 0;
              object oDocVer2 = 1;
              exProfileClass1.GetAdditionalProp(EXPROFILE_VER, ref oDocVer1, EXPROFILE_DOCPROF);
              exProfileClass2.GetAdditionalProp(EXPROFILE_VER, ref oDocVer2, EXPROFILE_DOCPROF);
              // Only a difference in version counts. Which of the two versions is higher does not
              // matter.
              if((int)oDocVer1!=(int)oDocVer2)
              {
                return true;
              }
            }
          }
        }
      }
      catch
      {
      }
      return false;
    }

	#endregion		
	}
}

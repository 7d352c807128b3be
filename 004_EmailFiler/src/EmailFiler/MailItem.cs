/*
 * Wraps one Outlook message, opened through a Redemption RDO session, so the filer can read its
 * addresses, IDs and folder data and can stamp it with filing state. SetItembyID must run first:
 * it attaches the session to Outlook's MAPI session, loads the message from its entry and store
 * IDs, clears the cached parent-folder values and issues a fresh tracking GUID. MarkAsQueued and
 * SetWorkSiteFilingProperties reload the message from those stored IDs. They write named
 * properties through HrSetOneProp and HrSetPropIfMissing, change the message class of plain notes,
 * and save. Parent-folder values are computed on first read and cached until the next SetItembyID,
 * while GetActors merges sender and recipient SMTP addresses into a capped, semicolon-separated
 * list that puts addresses outside the user's domain first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Redemption;
using System.Runtime.InteropServices;
using Com.Jaldenex.WorkSite.weldaVo;
using EmailFiler.Properties;

namespace EmailFiler
{
  /// <summary>
  /// Provides property and method access to Redemption RDO Mail objects.
  /// </summary>
  public class MailItem
  {
    #region MAPI Propereties Constants

    /// <summary>
    /// Property tags kept as hex strings; each reader turns one into an int with int.Parse and
    /// NumberStyles.HexNumber before indexing RDOMail.Fields.
    /// </summary>
    private const string PR_INTERNET_MESSAGE_ID = "1035001E";
    private const string PR_SENSITIVITY = "360003";
    private const string PR_RECEIVED_BY_EMAIL_ADDRESS = "76001E";
private const string PR_MESSAGE_CLASS = "1A001E";
private const string PR_SENT_REPRESENTING_ENTRYID = "410102";
private const string PR_STORE_ENTRYID = "FFB0102";
private const string PR_SEARCH_KEY = "300B0102";
private const string PR_PUBLIC_FOLDER_ENTRYID = "663C0102";
private const string PR_CONVERSATION_INDEX = "710102";
private const string PR_PARENT_ENTRYID = "E090102";

/// <summary>
/// Property tags kept as plain ints and used directly as Fields indexes, with no parsing step.
/// </summary>
private const int PR_ICON_INDEX_TAG = 276824067;
private const int PR_MESSAGE_CLASS_W_TAG = 1703967;
private const int PR_LAST_VERB_EXECUTED_TAG = 276889603;
private const int PT_UNICODE_TYPE = 0x1F;
private const int PT_MV_STRING8_TYPE = 0x101E;

/// <summary>
/// Values of the last-verb property that GetFiledMessageClass maps to the reply and forward
/// variants of the filed message class.
/// </summary>
private const int EXCHIVERB_REPLYTOSENDER = 102;
private const int EXCHIVERB_REPLYTOALL = 103;
private const int EXCHIVERB_FORWARD = 104;

/// <summary>
/// Recipient Type values compared in GetActors: BCC recipients are skipped, and To recipients go to
/// a different reserve list than the rest.
/// </summary>
private const int RECIPIENT_TYPE_TO = 1;
private const int RECIPIENT_TYPE_BCC = 3;
#endregion

/// <summary>
/// Each instance creates its own helper, RDO session and MAPIUtils in the constructor, so none of
/// these start out null.
/// </summary>
private OutlookHelper m_OutlookHelper = null;
private LogManager m_LogManager = null;
private MAPIUtils m_redMAPIUtils = null;
/// <summary>
/// The currently loaded message; null until SetItembyID or a reload finds the message, and replaced
/// by every reload.
/// </summary>
private RDOMail m_rdoMailItem = null;
private RDOSession m_rdoOLSession = null;

/// <summary>
/// Store and entry IDs saved by SetItembyID; every later reload of the message looks it up by these
/// two values.
/// </summary>
private string m_strStoreID = string.Empty;
private string m_strEntryID = string.Empty;
/// <summary>
/// Holds the message of the last exception swallowed by IsNullOrEmpty.
/// </summary>
private string m_strErrorMsg = string.Empty;
/// <summary>
/// Lazy caches for ParentFolderEntryId and ParentFolderName; SetItembyID resets both to empty so
/// they are computed again for the new message.
/// </summary>
private string m_strParentFolderEntryId = string.Empty;
private string m_strParentFolderName = string.Empty;


/// <summary>
/// Tracking GUID. SetItembyID sets a new one, and AddXGuidHeader may swap it for the value already
/// stored on the message.
/// </summary>
private Guid m_guid = Guid.Empty;
/// <summary>
/// Cache behind ParentEntryID, filled from the parent folder's EntryID on first read.
/// </summary>
private string m_sParentEntryID = string.Empty;

/// <summary>
/// The session is created here but is not logged on; each method that loads a message first hands
/// it Outlook's MAPIOBJECT.
/// </summary>
public MailItem()
{
    m_OutlookHelper = new OutlookHelper();
    m_LogManager = LogManager.GetInstance();
    m_rdoOLSession = new RDOSessionClass();
    m_redMAPIUtils = new MAPIUtilsClass();
}

/// <summary>
/// Stamps the message as filed. It reloads the message from EntryID and StoreID, writes the status
/// code 2, the status tag, the document ID, the destination path and the GMT filing time as named
/// properties, and keeps the first original class and icon. Any exception is logged and swallowed,
/// so the caller gets no signal of failure. EntryID must already be known, normally through
/// SetItembyID.
/// </summary>
public void SetWorkSiteFilingProperties( IManObject iManDestination, string strDocumentID, string strFilingStatusTag )
{
    string strMessageClass = string.Empty;

    try
    {
        m_LogManager.Add(LogManager.SEVERITY_INFO, "SetWorkSiteFilingProperties called" , this.GetType().Name);
				Microsoft.Office.Interop.Outlook.Application oOlApp = null;
				if (m_OutlookHelper != null)
				{
					// Filing only proceeds when a running Outlook application is returned here;
					// otherwise m_rdoMailItem keeps whatever it held before.
					OutlookHelper.GetOutlookApp(ref oOlApp);
					if (oOlApp != null)
					{
						if (m_rdoOLSession == null)
						{
							m_rdoOLSession = new RDOSessionClass();
						}
						if (m_rdoOLSession != null)
						{
              // Sharing Outlook's own MAPI session lets RDO open the message without logging on
              // separately; this is done only once per session.
              if (m_rdoOLSession.LoggedOn == false)
							{
								m_rdoOLSession.MAPIOBJECT = (oOlApp.Session as dynamic).MAPIOBJECT;
							}
							m_rdoMailItem = m_rdoOLSession.GetMessageFromID(this.EntryID, this.StoreID, null); ;
						}
					}
				}

        if (m_rdoMailItem != null)
        {
          HrSetOneProp("FilingStatusCode", MAPI_PROP_TYPE.PT_LONG, 2 );
          HrSetOneProp("FilingStatus", MAPI_PROP_TYPE.PT_UNICODE, strFilingStatusTag);
          HrSetOneProp("FilingDocumentID", MAPI_PROP_TYPE.PT_UNICODE, strDocumentID );
          HrSetOneProp("FilingFolder", MAPI_PROP_TYPE.PT_UNICODE, GetFilingPath( ref iManDestination ));
          // The local time is converted to GMT by MAPIUtils before being stored as a system-time
          // property.
          HrSetOneProp("FilingDate", MAPI_PROP_TYPE.PT_SYSTIME, m_redMAPIUtils.HrLocalToGMT(DateTime.Now));

          // The original class and icon are recorded before the class is changed below, and only
          // when not already set, so filing the same message again keeps the values from the first
          // filing.
          HrSetPropIfMissing("FilingOriginalClass", MAPI_PROP_TYPE.PT_UNICODE, m_rdoMailItem.MessageClass );
          HrSetPropIfMissing("FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG, m_rdoMailItem.Fields[PR_ICON_INDEX_TAG]);
          // Only plain notes and notes already carrying one of the "IPM.NOTE.WORKSITE.EMS."
          // classes (22 characters, hence Left(..., 22)) get their class changed; other classes
          // keep it, and this check is case-insensitive.
          if( this.MessageClass.ToUpper() == "IPM.NOTE" ||
              StringHelper.Left( this.MessageClass.ToUpper(), 22 ) == "IPM.NOTE.WORKSITE.EMS." )
          {
            // The new class depends on the message's last executed verb: reply, forward or
            // neither.
            strMessageClass = GetFiledMessageClass();    
            m_rdoMailItem.Fields[PR_MESSAGE_CLASS_W_TAG] = strMessageClass;
            m_rdoMailItem.Fields[PR_ICON_INDEX_TAG] = -1;	// By setting the icon to -1, Outlook will use iWovenLib to find the icon for the object right click on the message in weldaVo contextual menu.
          }
          // The subject is assigned to itself just before Save.
          m_rdoMailItem.Subject = m_rdoMailItem.Subject;
          m_rdoMailItem.Save();
        }
    }
    catch( Exception x )
     {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "SetWorkSiteFilingProperties Err : " + x.Message, this.GetType().Name );
    }
  }

/// <summary>
/// Marks the message as queued. It reloads and writes the same status code 2 and original-class and
/// original-icon properties as filing does, stores the Queued resource text as the status, and for
/// note classes sets the class checked by IsQueued. If no message could be loaded this is logged,
/// and exceptions are logged with their stack trace.
/// </summary>
public void MarkAsQueued()
{
	string strMessageClass = string.Empty;

	try
	{
		m_LogManager.Add(LogManager.SEVERITY_INFO, "SetWorkSiteFilingProperties called", "MailItem.MarkAsQueued");
		Microsoft.Office.Interop.Outlook.Application oOlApp = null;
		if (m_OutlookHelper != null)
		{
			OutlookHelper.GetOutlookApp(ref oOlApp);
			if (oOlApp != null)
			{
				if (m_rdoOLSession == null)
				{
					m_rdoOLSession = new RDOSessionClass();
				}
				if (m_rdoOLSession != null)
				{
					if (m_rdoOLSession.LoggedOn == false)
					{
						m_rdoOLSession.MAPIOBJECT = (oOlApp.Session as dynamic).MAPIOBJECT;
					}
					m_rdoMailItem = m_rdoOLSession.GetMessageFromID(this.EntryID, this.StoreID, null); ;
				}
			}
		}
		if (m_rdoMailItem != null)
		{
			HrSetOneProp("FilingStatusCode", MAPI_PROP_TYPE.PT_LONG, 2);
			HrSetOneProp("FilingStatus", MAPI_PROP_TYPE.PT_UNICODE, Resources.Queued);
			HrSetPropIfMissing("FilingOriginalClass", MAPI_PROP_TYPE.PT_UNICODE, m_rdoMailItem.MessageClass);
			HrSetPropIfMissing("FilingOriginalIcon", MAPI_PROP_TYPE.PT_LONG, m_rdoMailItem.Fields[PR_ICON_INDEX_TAG]);
			if (this.MessageClass.ToUpper() == "IPM.NOTE" ||
				StringHelper.Left(this.MessageClass.ToUpper(), 22) == "IPM.NOTE.WORKSITE.EMS.")
			{
				// IsQueued compares the message class case-insensitively with this value.
				strMessageClass = "IPM.Note.WorkSite.Ems.Queued";
				m_rdoMailItem.Fields[PR_MESSAGE_CLASS_W_TAG] = strMessageClass;
				m_rdoMailItem.Fields[PR_ICON_INDEX_TAG] = -1; 
			}
			m_rdoMailItem.Save();
		}
		else
		{
			m_LogManager.Add(LogManager.SEVERITY_ERROR, "m_rdoMailItem is null", "MailItem.MarkAsQueued");
		}
	}
	catch (Exception x)
	{
		m_LogManager.Add(LogManager.SEVERITY_ERROR, "Exception: " + x.Message + x.StackTrace, "MailItem.MarkAsQueued");
	}
}
/// <summary>
/// Set mail item object using entryid and storeid
/// </summary>
public bool SetItembyID(string strEntryID, string strStoreID)
{
    // The previous message and its cached parent values are cleared first, so a failed lookup
    // cannot leave values from the earlier message behind.
    m_strEntryID = "";
    m_rdoMailItem = null;
    m_strParentFolderEntryId = string.Empty;
    m_strParentFolderName = string.Empty;
    m_sParentEntryID = string.Empty;
    
		Microsoft.Office.Interop.Outlook.Application oOlApp = null;
		if (m_OutlookHelper != null)
		{
			OutlookHelper.GetOutlookApp(ref oOlApp);
			if (oOlApp != null)
			{
				if (m_rdoOLSession == null)
				{
					m_rdoOLSession = new RDOSessionClass();
				}
				if (m_rdoOLSession != null)
				{
					if (m_rdoOLSession.LoggedOn == false)
					{
						m_rdoOLSession.MAPIOBJECT = (oOlApp.Session as dynamic).MAPIOBJECT;
					}
					m_rdoMailItem = m_rdoOLSession.GetMessageFromID(strEntryID, strStoreID, null); ;
				}
			}
		}
    // The IDs are stored even when the lookup failed, so later reloads retry with the same pair.
    this.StoreID = strStoreID;
    this.m_strEntryID = strEntryID;
    // Each call makes a fresh GUID; AddXGuidHeader later keeps it or replaces it with the one
    // already on the message.
    m_guid = Guid.NewGuid();
    if (m_LogManager != null)
    {
      m_LogManager.Add(LogManager.SEVERITY_INFO, "X-GUid: " + XGUID.ToString().ToUpper(), "MailItem.SetItemByID");
    }
    return true;
}


/// <summary>
/// Passes the message field by reference, so the helper may reassign the field itself.
/// </summary>
public void CleanUpMessage()
{
  m_OutlookHelper.CleanUpMessage( ref m_rdoMailItem );
}


/// <summary>
/// Ensures the message carries an x-autn-guid named property and that XGUID matches it. An existing
/// non-empty value is parsed and adopted; otherwise the current XGUID is written in upper case and
/// the message saved. A value that is not a valid GUID makes the Guid constructor throw, which is
/// logged, and XGUID is left unchanged.
/// </summary>
public void AddXGuidHeader()
{
    try
    {
        m_LogManager.Add(LogManager.SEVERITY_INFO, "Setting XGUid property...\nGUID;- " + XGUID.ToString().ToUpper(), "AddXGuidHeader");
        if (m_rdoMailItem != null)
        {
            int MY_PROP_IAUTNXGUID = m_rdoMailItem.GetIDsFromNames("{00020386-0000-0000-C000-000000000046}", "x-autn-guid");
            // add PT_UNICODE to load the ID correctly, get the ID from the pidlid

            MY_PROP_IAUTNXGUID = MY_PROP_IAUTNXGUID | PT_UNICODE_TYPE;

            // The id from GetIDsFromNames has the string type OR-ed in above, so this read and the
            // write below use a string-typed tag.
            Object AutnGuidProp = m_rdoMailItem.Fields[MY_PROP_IAUTNXGUID];

            if (AutnGuidProp != null && AutnGuidProp.ToString().Length > 0)
            {
                m_guid = new Guid(AutnGuidProp.ToString().ToUpper());
                m_LogManager.Add(LogManager.SEVERITY_INFO, "XGUid property already exists...\nExisting GUID;- " + XGUID.ToString().ToUpper(), "AddXGuidHeader");
            }
            else
            {
                m_rdoMailItem.Fields[MY_PROP_IAUTNXGUID] = XGUID.ToString().ToUpper();
                m_rdoMailItem.Save();
            }
        }
        m_LogManager.Add(LogManager.SEVERITY_INFO, "DONE :: Setting XGUid property...", "AddXGuidHeader");
    }
    catch (Exception x)
    {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Exception : " + x.Message + x.StackTrace, "AddXGuidHeader");
    }
}

  /// <summary>
  /// True only for the queued class that MarkAsQueued writes; a null message class throws here.
  /// </summary>
  public  bool IsQueued()
  {
    return (this.MessageClass.ToUpper() == "IPM.NOTE.WORKSITE.EMS.QUEUED" );
  }

  /// <summary>
  /// Writes the loaded message without reloading it. Emails go out as MSG, Unicode or not as
  /// requested; for any "IPM.Document" item the first attachment (RDO collections start at 1) is
  /// written instead.
  /// </summary>
  public void SaveAs(string strFileName, bool bSaveAsUnicode)
  {
    {
      if( this.IsEmail )
      {
        
        if (bSaveAsUnicode)
        {
          m_rdoMailItem.SaveAs( strFileName, rdoSaveAsType.olMSGUnicode );
        }
        else
        {
          m_rdoMailItem.SaveAs( strFileName, rdoSaveAsType.olMSG );
        }
      }
      else
      {
        m_rdoMailItem.Attachments.Item( 1 ).SaveAsFile( strFileName );
      }
    }
  }
  /// <summary>
  /// Reloads the message from its entry and store IDs and saves it, or its document attachment, to a file.
  /// </summary>
  public void SaveRDOMailAs(Microsoft.Office.Interop.Outlook.Application oApp, string sFileName, bool bSaveAsUnicode)
  {
    // Unlike SaveAs, this attaches the session to the Outlook instance passed in and reloads the
    // message from EntryID and StoreID before writing it.
    if (m_rdoOLSession == null)
    {
      m_rdoOLSession = new RDOSessionClass();
    }
    if (m_rdoOLSession != null)
    {
      if (m_rdoOLSession.LoggedOn == false)
      {
        m_rdoOLSession.MAPIOBJECT = (oApp.Session as dynamic).MAPIOBJECT;
      }

      m_rdoMailItem = m_rdoOLSession.GetMessageFromID(this.EntryID, this.StoreID, null);
      if (m_rdoMailItem != null)
      {
        if (this.IsEmail)
        {
          // The message is saved before SaveAs, and any failure of that save is ignored so the
          // file is still written.
          try
          {
            m_rdoMailItem.Save();
          }
          catch (System.Exception )
          {
          }
          
          if (bSaveAsUnicode)
          {
            m_rdoMailItem.SaveAs(sFileName, rdoSaveAsType.olMSGUnicode); //saves as 1200 unicode
          }
          else
          {
            m_rdoMailItem.SaveAs(sFileName, Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG); //saves as 1252 - not unicode
          }        
        }
        else
        {
          m_rdoMailItem.Attachments.Item(1).SaveAsFile(sFileName);
        }
      }
    }
  }


  #region Private Methods
	/// <summary>
	/// Builds a backslash path for a destination. For a database it is "\\" + name. For a folder it
	/// walks up to the root folder, prefixing "\" + each name, then adds "\\" + database name when
	/// the folder has no workspace, or one more "\" when it has. Example: folder Matters under root
	/// Clients in database DB1, no workspace, gives "\Matters", then "\Clients\Matters", then
	/// "\\DB1\Clients\Matters". Other object types give an empty path, and errors are logged and
	/// give an empty path.
	/// </summary>
	private string GetFilingPath(ref IManObject iManDestination )
  {
    const string NORMAL_FOLDER = "\\";

    string strFilingPath = string.Empty;
    string strFolderPath = string.Empty;
    IManFolder iManFolderRoot = null;
    IManDatabase iManDb = null;

    try
    {
      m_LogManager.Add(LogManager.SEVERITY_INFO, "GetFilingPath called", this.GetType().Name);
      if( iManDestination.ObjectType.SupportsType(imObjectType.imObjectTypeDatabase ) )
      {
        iManDb = (IManDatabase) iManDestination;
        strFilingPath = @"\\" + iManDb.Name;
      }
      else if( iManDestination.ObjectType.SupportsType(imObjectType.imObjectTypeFolder ) )
      {
        iManFolderRoot = (IManFolder) iManDestination;
        strFolderPath = NORMAL_FOLDER + iManFolderRoot.Name; 
        while( iManFolderRoot .IsRootLevelFolder == false )
        {
          iManFolderRoot = iManFolderRoot.Parent;
          strFolderPath = NORMAL_FOLDER + iManFolderRoot.Name + strFolderPath;
          // Pending window messages are processed on each step of the walk up the folder tree.
          Application.DoEvents();
        }
        // The walk above moved the variable up to the root, so it is reset to the destination
        // folder before the Workspace and Database checks.
        iManFolderRoot = (IManFolder) iManDestination;
        if( iManFolderRoot.Workspace == null )
        {
          strFolderPath = @"\\" + iManFolderRoot.Database.Name + strFolderPath;
        }
        else
        {
          strFolderPath = NORMAL_FOLDER + strFolderPath;
        }

        strFilingPath = strFolderPath;
      }
      
      iManFolderRoot = null;
      iManDb = null;
      return strFilingPath;
    }
    catch( Exception x )
    {
      m_LogManager.Add( LogManager.SEVERITY_ERROR, "GetFilingPath Err : " + x.Message, this.GetType().Name );
      return string.Empty;
    }
  }


  /// <summary>
  /// Chooses the filed class from the last-verb property: 102 or 103 give the ".Re" variant, 104
  /// the ".Fw" variant, and anything else, including a missing or unreadable property that leaves
  /// 0, gives the plain filed class.
  /// </summary>
  private string GetFiledMessageClass( )
  { 
    // Get the last verb executed and look for a reply or a forward
	
		int iConversationTopic = 0;
		try
		{
			iConversationTopic = (int)m_rdoMailItem.Fields[PR_LAST_VERB_EXECUTED_TAG];
		}
		catch { }

    switch ( iConversationTopic )
    {
      case EXCHIVERB_REPLYTOSENDER :
      case EXCHIVERB_REPLYTOALL :
        return "IPM.Note.WorkSite.Ems.Filed.Re";
      case EXCHIVERB_FORWARD :
        return "IPM.Note.WorkSite.Ems.Filed.Fw";
      default :
        return "IPM.Note.WorkSite.Ems.Filed";
    }
  }

  /// <summary>
  /// Reads the received-by address property and passes it to StringHelper.RightOfRightmostOf with
  /// '=' as the delimiter. A missing or empty value gives an empty string, and errors are logged
  /// and also give an empty string.
  /// </summary>
  private string ReceivedBy()
  {
    string strRecipient = string.Empty;
    string strReceivedBy = string.Empty;
    try
    {
        int iPropTag = int.Parse(PR_RECEIVED_BY_EMAIL_ADDRESS, System.Globalization.NumberStyles.HexNumber);
        Object obj = m_rdoMailItem.Fields[iPropTag];
        if( obj != null )
        {
          strRecipient = obj.ToString();
          if( strRecipient != null && strRecipient.Length > 0 ) 
          {
            strReceivedBy = StringHelper.RightOfRightmostOf( strRecipient, '=' );
          }
        }
    }
    catch(Exception x)
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "ReceivedBy Err : " + x.Message, this.GetType().Name);
    }
    return strReceivedBy;
  }

  /// <summary>
  /// Reads the sent-representing entry ID, a binary value that RDO returns as an object array of
  /// byte values. Each value becomes one char, and the resulting text is split with
  /// StringHelper.RightOfRightmostOf on '='. Trailing and leading NUL characters are then trimmed,
  /// so bytes spelling "...CN=abc" followed by 0 give "abc". Errors are logged and give an empty
  /// string.
  /// </summary>
  private string SentOnBehalfOf()
  {
    string strSentBehalf = string.Empty;
    StringBuilder sb = null;

    try
    {
      sb = new StringBuilder();
      int iPropTag = int.Parse(PR_SENT_REPRESENTING_ENTRYID, System.Globalization.NumberStyles.HexNumber);
      Object obj = m_rdoMailItem.Fields[iPropTag];
      if( obj != null)
      {  
        Object[] ObjArray = obj as Object[];
        int iCount = ObjArray.Length;
        Object[] newObjArray = new Object[iCount];
        Object c0;
        for (int i = 0; i < iCount; i++)
        {
            c0 = (char)Convert.ToInt32(ObjArray[i].ToString());
            newObjArray[i] = c0;
            sb.Append(c0);
        }
        //parse PR_SENT_REPRESENTING_ENTRYID
        if( sb != null && sb.Length > 0 )
        {
          string strRight = StringHelper.RightOfRightmostOf( sb.ToString(), '=' );
          if( strRight != null )
          {
            strSentBehalf = strRight.Trim('\0');
          }
        }
      }
    }
    catch(Exception x)
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "SentOnBehalfOf Err : " + x.Message, this.GetType().Name);
    }
    return strSentBehalf;
  }

  /// <summary>
  /// Returns an empty string for null or empty input. Otherwise it uses the position of the last
  /// "CN=" to choose how many characters StringHelper.Right keeps from the end; exceptions are
  /// logged and give an empty string.
  /// </summary>
  private string TrimRecipientName(string strName )
  {
    int iPos = 0;
    string strRecipientName = string.Empty;

    try
    {
      if(string.IsNullOrEmpty(strName) == false )
      {
        iPos = strName.LastIndexOf("CN=", strName.Length );
        if (iPos != 0) strRecipientName = StringHelper.Right(strName, strName.Length - ( iPos + 2 ));
      }
      return strRecipientName;
    }
    catch( Exception x )
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "TrimRecipientName Err : " + x.Message, this.GetType().Name );
      return string.Empty;
    }
  }

  /// <summary>
  /// Removes one leading "&lt;" and one trailing "&gt;" if present, so "&lt;id@host&gt;" becomes
  /// "id@host" and an unbracketed value is returned unchanged.
  /// </summary>
  private string StripBrackets( string strValue )
  {
    if (StringHelper.Left(strValue, 1) == "<") strValue = StringHelper.Right(strValue, strValue.Length - 1);
    if (StringHelper.Right(strValue, 1) == ">") strValue = StringHelper.Left(strValue, strValue.Length - 1);
    return strValue;
  }

  /// <summary>
  /// Resolves a named property in the GUID set below to a tag by adding the type value to the id
  /// from GetIDsFromNames. On failure it logs and returns 0, which HrGetOneProp treats as "no such
  /// property".
  /// </summary>
  private int HrGetPropTag(string strPropName, MAPI_PROP_TYPE lType)
  {
    int iPropTag = 0;
    try
    {
      iPropTag = m_rdoMailItem.GetIDsFromNames( "{00020329-0000-0000-C000-000000000046}", strPropName );
      iPropTag += ( int ) lType;
    }
    catch( Exception x )
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "HrGetPropTag Err : " + x.Message, this.GetType().Name );
    }
    return  iPropTag;
  }

  /// <summary>
  /// Writes one named property with the same name-to-tag resolution as HrGetPropTag. Exceptions are
  /// logged inside the catch and do not reach callers, so a failed write leaves the message as it
  /// was without any sign to the caller.
  /// </summary>
  private int HrSetOneProp(string strPropertyName, MAPI_PROP_TYPE lType, object vValue)
  {
    int iPropTag = 0;
    int iRes = 0;

    try
    {
      iPropTag = m_rdoMailItem.GetIDsFromNames( "{00020329-0000-0000-C000-000000000046}", strPropertyName );
      int iRetval = (int) lType;
      iPropTag += iRetval;

      m_rdoMailItem.set_Fields(iPropTag, vValue);
    }
    catch( Exception x )
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "HrGetPropTag Err : " + x.Message, this.GetType().Name );
    }
    if( iRes !=  0 ) 
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "HrSetOneProp Failed: " + iRes.ToString() + " " + strPropertyName + " " + lType.ToString() + " " + vValue.ToString(), this.GetType().Name );
    }
    return iRes;
  }

  /// <summary>
  /// Writes the value only when IsPropSet reports the property missing, so the first stored value
  /// survives later calls.
  /// </summary>
  private void HrSetPropIfMissing(string strPropName, MAPI_PROP_TYPE lType, object vValue)
  {
    if( this.IsPropSet( strPropName, lType ) == false )
    {  
      HrSetOneProp( strPropName, lType, vValue );
    }
  }

  /// <summary>
  /// Returns null when the tag cannot be resolved or the read throws; the error is logged.
  /// </summary>
  private object HrGetOneProp(string strPropName, MAPI_PROP_TYPE lType)
  { 
    int iPropTag;
    object vPropValue = null;
    try
    {
      iPropTag = HrGetPropTag( strPropName,  lType );
      if( iPropTag != 0 )
      {
        vPropValue = m_rdoMailItem.get_Fields(iPropTag);
      }
    }
    catch( Exception x )
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "HrGetPropTag Err : " + x.Message, this.GetType().Name );
    }
    return vPropValue;
  }

  private bool IsPropSet( string strPropName, MAPI_PROP_TYPE  lType)
  {
    object vPropValue = HrGetOneProp( strPropName, lType );
    return ( ! ( IsNullOrEmpty( vPropValue )));
  }

  /// <summary>
  /// Counts null, an empty string and any value that parses to integer 0 as empty. A value that
  /// does not parse as an integer, such as a message-class string, makes Int32.Parse throw and is
  /// treated as set. So a stored icon value of 0 counts as missing and HrSetPropIfMissing will
  /// overwrite it, while a stored class name never will be.
  /// </summary>
  private bool IsNullOrEmpty(object vPropValue)
  {
    try
    {
      if (vPropValue == null || vPropValue.ToString() == "" || Int32.Parse(vPropValue.ToString()) == 0)
      {
        return true;
      }
      return false;
    }
    catch (Exception x)
    {
      m_strErrorMsg = x.Message;
      return false;
    }
  }
  #endregion

  #region Properties
  /// <summary>
  /// Extracts the MailBoxOwner from the provided MailItem (this.m_rdoMailItem). It parses the PR_RECEIVED_BY_EMAIL_ADDRESS,
  /// (see ReceivedBy), but if thats empty it parses the PR_SENT_REPRESENTING_ENTRYID (see SentOnBehalfOf).
  /// </summary>
  public string MailBoxOwner
  {
    // Prefers the received-by address and falls back to the sent-representing entry only when that
    // gives null or empty.
    get
    {
      string mailBoxOwner = this.ReceivedBy();
      if( string.IsNullOrEmpty( mailBoxOwner ) )
      {
        mailBoxOwner = this.SentOnBehalfOf();
      }
      return mailBoxOwner;
    }
  }

  public string ConversationThread
  {
    get
    {
      // Passes the conversation-index bytes with a count of 22 to
      // StringHelper.ConvertByteArrayToHexString; a missing property gives an empty string.
      string sConvThread = string.Empty;
      int iPropTag = int.Parse(PR_CONVERSATION_INDEX, System.Globalization.NumberStyles.HexNumber);
      Object obj = m_rdoMailItem.Fields[iPropTag];
      if (obj != null)
      {
        sConvThread = StringHelper.ConvertByteArrayToHexString(obj as Object[], 22);
      }

      return sConvThread;
    }
  }

  public string FullConversationThread
  {
    get
    {
      return m_rdoMailItem.ConversationIndex;
    }
  }

  public int Sensitivity
  {
    // Returns -1 when the property is missing, or when reading or parsing it throws.
    get
    {
      int iSensitivity = -1;
      try
      {
				int iPropTag = int.Parse(PR_SENSITIVITY, System.Globalization.NumberStyles.HexNumber);
				Object obj = m_rdoMailItem.Fields[iPropTag];
				if( obj != null )
        {
          iSensitivity = int.Parse(obj.ToString());
        }
      }
      catch (Exception x)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Sensitivity Err : " + x.Message, this.GetType().Name);
      }
      return iSensitivity;
    }
  }

  public string MessageClass
  {
    get
    {
      return m_rdoMailItem.MessageClass;
    }
  }

	/// <summary>
	/// Reads the Keywords named property as a multi-valued string and joins the values with ", ",
	/// so {"Red","Blue"} gives "Red, Blue". An absent property gives an empty string.
	/// </summary>
	public string Categories
  {
		get
		{
			/*
			* The Categories property is a Keywords property. 
			* */
			int iPropTag = 0;
			int i = 0;
			string strKeyList = string.Empty;

			iPropTag = m_rdoMailItem.GetIDsFromNames( "{00020329-0000-0000-C000-000000000046}", "Keywords" );
			iPropTag += PT_MV_STRING8_TYPE;

			Object vKeyworldWords = m_rdoMailItem.get_Fields(iPropTag);
			if( vKeyworldWords != null)
			{
				Object[] vKeywordArray = vKeyworldWords as Object[];
				strKeyList = vKeywordArray[0].ToString();
				for (i = vKeywordArray.GetLowerBound(0) + 1; i <= vKeywordArray.GetUpperBound(0); i++)
				{
					strKeyList = strKeyList + ", " + vKeywordArray[i];
				}
			}
			return strKeyList;
		}
	}

    public string EntryID
    {
      // Prefers the ID saved by SetItembyID and reads it from the loaded message only when none
      // was saved, so reloads keep using the ID the caller supplied.
      get
      {
        string strEntryID = string.Empty;
			  if (string.IsNullOrEmpty(this.m_strEntryID) == false)
			  {
			    strEntryID = m_strEntryID;
			  }
			  else
			  {
				  strEntryID = m_rdoMailItem.EntryID;
			  }
        return strEntryID;
      }
	  }

    public bool IsEmail
    {
      get
      {
        // Anything whose class does not start with "IPM.Document" (compared case-insensitively)
        // counts as an email; document items are handled through their first attachment.
        return ( ( StringHelper.Left( m_rdoMailItem.MessageClass, 12 ).ToUpper().Trim() == "IPM.DOCUMENT" ) == false );
      }
    }

    public string DocName
    {
      get
      {
        // Attachment index 1 is the first attachment in the RDO collection; a message with no
        // attachments makes this throw.
        return m_rdoMailItem.Attachments.Item(1).FileName;
      }
    }

  /// <summary>
  /// The date/time the message was received.
  /// </summary>
    public DateTime ReceiveDate
    {
      get
      {
        return m_rdoMailItem.ReceivedTime;
      }
    }
  /// <summary>
  /// The date/time the message was sent.
  /// </summary>
    public DateTime SentDate
    {
      get
      {
        return m_rdoMailItem.SentOn;
      }
    }
  /// <summary>
  /// The subject of the message including conversation, (Re:; Fw: etc.).
  /// </summary>
    public string Subject
    {
      get
      {
        return m_rdoMailItem.Subject;
      }
    }

    public string MessageID
    {
      get
      {
        // Keeps the text between the angle brackets of the Internet message ID using
        // StringHelper.Between; a missing property or an error gives an empty string, and errors
        // are logged.
        string strMessageID = string.Empty;
			  try
			  {
			    int iPropTag = int.Parse(PR_INTERNET_MESSAGE_ID, System.Globalization.NumberStyles.HexNumber);
			    Object obj = m_rdoMailItem.Fields[iPropTag];
			    if (obj != null)
			    {
			      strMessageID = StringHelper.Between(obj.ToString(), '<', '>');
			    }
			  }
			  catch(Exception x)
			  {
			    m_LogManager.Add(LogManager.SEVERITY_ERROR, "MessageID Err : " + x.Message, this.GetType().Name );
			  }
      return strMessageID;
      }
    }

    public bool HasAttachments
    {
      get
      {
        return ( m_rdoMailItem.Attachments.Count > 0 );
      }
    }

    public string BCC
    {
      get
      {
        return  m_rdoMailItem.BCC;
      }
    }

    public string CC
    {
      get
      {
        return m_rdoMailItem.CC;
      }
    }

    public string From
    {
      get
      {
        return m_rdoMailItem.SenderName;
      }
    }

    public string SentTo
    {
      get
      {
        return m_rdoMailItem.To;
      }
    }

    public string StoreID
    {
      get
      {
        return m_strStoreID;
      }
      set
      {
        m_strStoreID = value;
      }
    }

    public Guid XGUID
    {
      get
      {
        return m_guid;
      }
      set
      {
        m_guid = value;
      }
    }
  /// <summary>
  /// The message's PR_SEARCH_KEY as a hexadecimal string.
  /// </summary>
  public string SearchKey
  {
    // Returns the search key as hex from MapiBinaryPropValToString. A missing property and an
    // empty result are each logged; both give an empty string.
    get
    {
      string sSearchKey = string.Empty;

      try
      {
        int iPropTag = int.Parse(PR_SEARCH_KEY, System.Globalization.NumberStyles.HexNumber);
        Object obj = this.m_rdoMailItem.Fields[iPropTag];
        if (obj != null)
        {
          sSearchKey = this.MapiBinaryPropValToString(obj);
        }
        else
        {
          m_LogManager.Add(LogManager.SEVERITY_ERROR, "ERROR: Missing Search Fields in the collection", "MailItem.SearyKey");
        }
        if (sSearchKey == string.Empty)
        {
          m_LogManager.Add(LogManager.SEVERITY_ERROR, "ERROR: Missing Search Key", "MailItem.SearyKey");
        }
      }
      catch (Exception x)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, x.Message, "MailItem.SearyKey");
      }
      return sSearchKey;
    }
  }

  public string ParentFolderEntryId
  {
    // Read once from the message's parent-entry-ID property as hex and cached. An empty cache is
    // retried on each read until a value is found; SetItembyID clears the cache.
    get
    {
      string strParentFolderEntryId = m_strParentFolderEntryId;

      try
      {
        if (string.Empty == strParentFolderEntryId)
        {
          int iPropTag = int.Parse(PR_PARENT_ENTRYID, System.Globalization.NumberStyles.HexNumber);
          Object obj = m_rdoMailItem.Fields[iPropTag];
          if (obj != null)
          {
            strParentFolderEntryId = m_strParentFolderEntryId = this.MapiBinaryPropValToString(obj);
            m_LogManager.Add(LogManager.SEVERITY_INFO, "ParentFolderEntryID: " + strParentFolderEntryId, "MailIter.ParentFolderEntryId");
          }
        }
      }
      catch (Exception x)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, x.Message, "MailItem.ParentFolderEntryID");
      }
      return strParentFolderEntryId;
    }
  }

  public string ParentFolderName
  {
    // Looks the folder up in the session by ParentFolderEntryId and StoreID, caches its name, and
    // releases the folder COM object in every case. Errors are logged and leave the cache empty,
    // so the next read tries again.
    get
    {
      RDOFolder oRDOFolder = null;
      string strParentFolderName = m_strParentFolderName;

      try
      {
        if (string.Empty == strParentFolderName)
        {
          oRDOFolder = m_rdoOLSession.GetFolderFromID(this.ParentFolderEntryId, this.StoreID);
          if (oRDOFolder != null)
          {
            strParentFolderName = m_strParentFolderName = oRDOFolder.Name;
            m_LogManager.Add(LogManager.SEVERITY_INFO, "ParentFolderName: " + strParentFolderName, "MailIter.ParentFolderEntryId");
          }
        }
      }
      catch (Exception x)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, x.Message, "MailItem.ParentFolderName");
      }
      finally
      {
        if (oRDOFolder != null)
        {
          Marshal.ReleaseComObject(oRDOFolder);
          oRDOFolder = null;
        }
      }
      return strParentFolderName;
    }
  }

  public string SentFolderName
  {
    get
    {
      return this.m_OutlookHelper.SentFolderName;
    }
  }

  /// <summary>
  /// Resolves the sender's SMTP address by looking up the hex form of the sent-representing entry
  /// ID in the session's address book. Each missing step is logged and gives an empty string. The
  /// address entry and address book COM objects are released in the finally block whether or not
  /// the lookup succeeds.
  /// </summary>
  public string SentBySMTPAddress()
  {
    string strSMTPAddress = string.Empty;
    RDOAddressBook rdoAddressBook = null;
    RDOAddressEntry rdoAddressEntry = null;

    try
    {
      if (this.m_rdoOLSession == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "RDO Session not initialize", "MailItem.SentBySMTPAddress");
        return strSMTPAddress;
      }

      rdoAddressBook = this.m_rdoOLSession.AddressBook;
      if (rdoAddressBook == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get Address book from RDO Session", "MailItem.SentBySMTPAddress");
        return strSMTPAddress;
      }

      Object obj = this.m_rdoMailItem.Fields[int.Parse(PR_SENT_REPRESENTING_ENTRYID, System.Globalization.NumberStyles.HexNumber)];
      if (obj == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get sent PR_SENT_REPRESENTING_ENTRYID", "MailItem.SentBySMTPAddress");
        return strSMTPAddress;
      }

      string strEntryId = this.MapiBinaryPropValToString(obj);

      rdoAddressEntry = rdoAddressBook.GetAddressEntryFromID(strEntryId);
      if (rdoAddressEntry == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get Address entry from Address book", "MailItem.SentBySMTPAddress");
        return strSMTPAddress;
      }
      strSMTPAddress = rdoAddressEntry.SMTPAddress;
      if (string.IsNullOrEmpty(strSMTPAddress))
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get SMTP Address", "MailItem.SentBySMTPAddress");
        return strSMTPAddress;
      }
      m_LogManager.Add(LogManager.SEVERITY_INFO, "Sent By SMTP Address: " + strSMTPAddress, "MailItem.SentBySMTPAddress");
    }
    catch (Exception x)
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "Exception: " + x.Message + x.StackTrace, "MailItem.SentBySMTPAddress");
    }
    finally
    {
      if (rdoAddressEntry != null)
      {
        Marshal.ReleaseComObject(rdoAddressEntry);
        rdoAddressEntry = null;
      }
      if (rdoAddressBook != null)
      {
        Marshal.ReleaseComObject(rdoAddressBook);
        rdoAddressBook = null;
      }
    }
    return strSMTPAddress;
  }

  /// <summary>
  /// Same lookup as SentBySMTPAddress, but it uses the message's ReceivedByEntryID.
  /// </summary>
  public string ReceivedBySMTPAddress()
  {
    string strSMTPAddress = string.Empty;
    RDOAddressBook rdoAddressBook = null;
    RDOAddressEntry rdoAddressEntry = null;

    try
    {
      if (this.m_rdoOLSession == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "RDO Session not initialize", "MailItem.ReceivedBySMTPAddress");
        return strSMTPAddress;
      }

      rdoAddressBook = this.m_rdoOLSession.AddressBook;
      if (rdoAddressBook == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get Address book from RDO Session", "MailItem.ReceivedBySMTPAddress");
        return strSMTPAddress;
      }

      rdoAddressEntry = rdoAddressBook.GetAddressEntryFromID(this.m_rdoMailItem.ReceivedByEntryID);
      if (rdoAddressEntry == null)
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get Address entry from Address book", "MailItem.ReceivedBySMTPAddress");
        return strSMTPAddress;
      }
      strSMTPAddress = rdoAddressEntry.SMTPAddress;
      if (string.IsNullOrEmpty(strSMTPAddress))
      {
        m_LogManager.Add(LogManager.SEVERITY_ERROR, "Failed to get SMTP Address", "MailItem.ReceivedBySMTPAddress");
        return strSMTPAddress;
      }
      m_LogManager.Add(LogManager.SEVERITY_INFO, "Received By SMTP Address: " + strSMTPAddress, "MailItem.ReceivedBySMTPAddress");
    }
    catch (Exception x)
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, "Exception: " + x.Message + x.StackTrace, "MailItem.ReceivedBySMTPAddress");
    }
    finally
    {
      if (rdoAddressEntry != null)
      {
        Marshal.ReleaseComObject(rdoAddressEntry);
        rdoAddressEntry = null;
      }
      if (rdoAddressBook != null)
      {
        Marshal.ReleaseComObject(rdoAddressBook);
        rdoAddressBook = null;
      }
    }
    return strSMTPAddress;
  }

  internal RDORecipients Recipients
  {
    get
    {
      return this.m_rdoMailItem.Recipients;
    }
  }

  /// <summary>
  /// Turns a binary value that RDO returns as an object array of byte values into upper-case hex,
  /// two digits for each byte, so {1, 171} gives "01AB". Null input or a conversion error gives an
  /// empty string, and errors are logged.
  /// </summary>
  private string MapiBinaryPropValToString(object binaryPropVal)
  {
    string propVal = string.Empty;
    try
    {
      if (binaryPropVal != null)
      {
        StringBuilder tmpString = new StringBuilder();
        Object[] objectArray = binaryPropVal as Object[];
        //Perform a character by character value conversoin
        for (int j = 0, iLen = objectArray.Length; j < iLen; j++)
        {
          int c = System.Convert.ToInt32(objectArray[j].ToString());
          string strCharHexVal = string.Format("{0:X2}", c);
          tmpString.Append(strCharHexVal);
        }
        propVal = tmpString.ToString();
      }
    }
    catch (Exception x)
    {
      m_LogManager.Add(LogManager.SEVERITY_ERROR, x.Message, "MailItem.MapiBinaryPropValToString");
    }
    return propVal;
  }

  /// <summary>
  /// Builds the suggested-address list from the sender and recipients, capped by
  /// MaxRecipientsForSuggestion. It returns an empty string when that cap is 0 or less, or when the
  /// current Outlook user is unknown. Addresses that equal the user's, match a SubDomains suffix,
  /// or belong to BCC recipients are left out.
  /// </summary>
  internal string GetActors(List<string> SubDomains)
  {
    string sActors = string.Empty;
    try
    {
      List<string> DistinctEmail = new List<string>();
      List<string> RecReserve = new List<string>();
      List<string> SenderReserve = new List<string>();

      //max recipient number for suggestion
      int iMaxRecipientNum = RegistryManager.GetInstance().MaxRecipientsForSuggestion;

      if (0 < iMaxRecipientNum)
      {
        //current user login email address
        string strCurrentLoginUserEmail = OutlookHelper.CurrentLoggedInOutlookUser;
        if (!string.IsNullOrEmpty(strCurrentLoginUserEmail))
        {
          strCurrentLoginUserEmail = strCurrentLoginUserEmail.Trim().ToLower();
          string strCurrentUserDomain = string.Empty;
          int iDomainStartIndex = strCurrentLoginUserEmail.IndexOf('@');
          // If the user address has no '@' the domain stays empty, and Contains("") is true, so
          // every address is treated as same-domain and goes to a reserve list.
          if (0 < iDomainStartIndex)
          {
            strCurrentUserDomain = strCurrentLoginUserEmail.Substring(iDomainStartIndex + 1);
            strCurrentUserDomain = strCurrentUserDomain.Trim();
          }

          //sender email address
          string strSenderEmail = this.SentBySMTPAddress();
          if (!string.IsNullOrEmpty(strSenderEmail))
          {
            if (strSenderEmail.Contains(strCurrentUserDomain))
            {
              if (string.Compare(strSenderEmail, strCurrentLoginUserEmail) != 0)
              {
                SenderReserve.Add(strSenderEmail);
              }
            }
            else
            {
              DistinctEmail.Add(strSenderEmail);
            }
          }

          RDORecipients rdoRecipients = this.Recipients;
          if (rdoRecipients != null && 0 < rdoRecipients.Count)
          {
            int iRecIndex = 1;
            int iDistEmailCount = 0;
            List<RDORecipient> exceptionRecipients = new List<RDORecipient>();
            // The loop ends once the external recipients counted here (the sender is not counted)
            // go past the cap. Exchange ("ex") entries are set aside and resolved only in the
            // second pass below.
            for (; 0 <= iMaxRecipientNum - iDistEmailCount && iRecIndex <= rdoRecipients.Count; iRecIndex++)
            {  /// needs SMTP Address
              RDORecipient rdoRecipient = rdoRecipients.get__Item(iRecIndex);
              if (null != rdoRecipient && RECIPIENT_TYPE_BCC != rdoRecipient.Type && null != rdoRecipient.AddressEntry && null != rdoRecipient.AddressEntry.Type)
              {
                if (rdoRecipient.AddressEntry.Type.ToLower() == "ex")
                {
                  exceptionRecipients.Add(rdoRecipient);
                  continue;
                }

                string sSmptAddress = "";
                
                sSmptAddress = OutlookHelper.GetSMTPAddress(rdoRecipient.AddressEntry);
                if (!string.IsNullOrEmpty(sSmptAddress))
                {
                  sSmptAddress = sSmptAddress.Trim().ToLower();
                  if (string.Compare(strCurrentLoginUserEmail, sSmptAddress) != 0)
                  {
                    if (!IsSubDomainEmailAddress(ref SubDomains, sSmptAddress))
                    {
                      if (sSmptAddress.Contains(strCurrentUserDomain))
                      {
                        // A same-domain address is reserved only while the external count plus
                        // both reserves is below the cap; duplicates are not added again.
                        int iReserveNum = RecReserve.Count + SenderReserve.Count;
                        if (iDistEmailCount + iReserveNum < iMaxRecipientNum)
                        {
                          if (RECIPIENT_TYPE_TO == rdoRecipient.Type)
                          {
                            if (!RecReserve.Contains(sSmptAddress))
                            {
                              RecReserve.Add(sSmptAddress);
                            }
                          }
                          else
                          {
                            if (!SenderReserve.Contains(sSmptAddress))
                            {
                              SenderReserve.Add(sSmptAddress);
                            }
                          }
                        }
                      }
                      else
                      {
                        DistinctEmail.Add(sSmptAddress);
                        iDistEmailCount++;
                      }
                    }  // not a subdomain address
                  }  // not a currrent user email address
                } //if SMTP Address is not null
              } //if recptype is not BCC and address entry is not null
            }

            int iReservedCount = RecReserve.Count + SenderReserve.Count;
            // Set-aside Exchange recipients are resolved only while external addresses plus
            // reserves are still below the cap. They are sorted by the same rules, and the pass
            // stops as soon as the cap is reached. Unlike the first pass, this one compares with
            // the user's address case-insensitively and skips duplicate external addresses.
            if (DistinctEmail.Count < iMaxRecipientNum)
            {
              if (DistinctEmail.Count + iReservedCount < iMaxRecipientNum)
              {
                if (0 < exceptionRecipients.Count)
                {
                  foreach (RDORecipient rcpt in exceptionRecipients)
                  {
                    string sSmptAddress = OutlookHelper.GetSMTPAddress(rcpt.AddressEntry);
                    if (!string.IsNullOrEmpty(sSmptAddress))
                    {
                      sSmptAddress = sSmptAddress.Trim().ToLower();
                      if (string.Compare(strCurrentLoginUserEmail, sSmptAddress, true) != 0)
                      {
                        if (!IsSubDomainEmailAddress(ref SubDomains, sSmptAddress))
                        {
                          if (sSmptAddress.Contains(strCurrentUserDomain))
                          {
                            if (RECIPIENT_TYPE_TO == rcpt.Type)
                            {
                              if (!RecReserve.Contains(sSmptAddress))
                              {
                                RecReserve.Add(sSmptAddress);
                              }
                            }
                            else
                            {
                              if (!SenderReserve.Contains(sSmptAddress))
                              {
                                SenderReserve.Add(sSmptAddress);
                              }
                            }
                          }
                          else
                          {
                            if (!DistinctEmail.Contains(sSmptAddress))
                            {
                              DistinctEmail.Add(sSmptAddress);
                            }
                          }
                          iReservedCount = RecReserve.Count + SenderReserve.Count;
                          if (DistinctEmail.Count >= iMaxRecipientNum || DistinctEmail.Count + iReservedCount >= iMaxRecipientNum)
                          {
                            break;
                          }
                        }  // not sub email domain address
                      }  // not a current login user email
                    }  // if SMTP Address is not null
                  } /// foreach exceptions recipients
                } //if exceptionRecipients has elements
              } /// both together has less than max email requirements
            } /// current distinct email is less than max requirements

            // Room left under the cap is filled first from To reserves, then from the sender and
            // other reserves, in the order they were found and without duplicates.
            if (DistinctEmail.Count < iMaxRecipientNum)
            {
              int iReservedForRec = iMaxRecipientNum - DistinctEmail.Count;
              for (int iIndex = 0; iIndex < iReservedForRec && iIndex < RecReserve.Count; iIndex++)
              {
                string sRecReserved = RecReserve[iIndex];
                if (!DistinctEmail.Contains(sRecReserved))
                {
                  DistinctEmail.Add(sRecReserved);
                }
              }
            } /// current distinct email is less than max requirements

            if (DistinctEmail.Count < iMaxRecipientNum)
            {
              int iReservedForSender = iMaxRecipientNum - DistinctEmail.Count;
              for (int iIndex = 0; iIndex < iReservedForSender && iIndex < SenderReserve.Count; iIndex++)
              {
                string sSenderReserved = SenderReserve[iIndex];
                if (!DistinctEmail.Contains(sSenderReserved))
                {
                  DistinctEmail.Add(sSenderReserved);
                }
              }
            } /// current distinct email is less than max requirements

            foreach (string sAddress in DistinctEmail)
            {
              if (0 < sActors.Length)
              {
                sActors += ";";
              }
              sActors += sAddress;
            }
          }
        }
      }
    }
    catch (Exception x)
    {
      LogManager.GetInstance().Add(LogManager.SEVERITY_ERROR, "Error: " + x.ToString(), "OutlookObject.Actors.get");
    }

    return sActors;
  }

  private bool IsSubDomainEmailAddress(ref List<string> SubDomains, string sEmailAddress)
  {
    bool IsSubDomainAddress = false;

    foreach (string sSubDomain in SubDomains)
    {
      if (sEmailAddress.Trim().ToLower().EndsWith(sSubDomain.ToLower()))
      {
        IsSubDomainAddress = true;
        break;
      }
    }

    return IsSubDomainAddress;
  }

  /// <summary>
  /// Prefers the parent folder's public-folder entry ID in hex, and falls back to the parent
  /// folder's own EntryID when that is null or empty.
  /// </summary>
  public string GetSmartParentFolderEntryID()
  {
    string sParentEntryID = "";
    string sShareParentEntryID = this.ParentFolderEntryID;
    if (null != sShareParentEntryID && sShareParentEntryID.Length > 0)
    {
      sParentEntryID = sShareParentEntryID;
    }
    else
    {
      sParentEntryID = this.ParentEntryID;
    }
    return sParentEntryID;

  }
 
  /// <summary>
  /// Returns the parent folder for the MAIL_ITEM. This could be a delegate's or shared mailbox folder.
  /// Returns an empty string if the parent folder has no PR_PUBLIC_FOLDER_ENTRYID.
  /// </summary>
  public string ParentFolderEntryID
  {
    // Reads the public-folder entry-ID property from the message's parent folder and returns its
    // hex form. A parent that is not an RDOFolder makes the field read throw, which is logged and
    // gives an empty string. The folder COM object is released in every case.
    get
    {
      string sParentFolderEntryID = string.Empty;
      RDOFolder oParentRDOFolder = null;

      try
      {
        int iPropTag = int.Parse(PR_PUBLIC_FOLDER_ENTRYID, System.Globalization.NumberStyles.HexNumber);
        oParentRDOFolder = this.m_rdoMailItem.Parent as RDOFolder;
        Object oParentPropertyValue = oParentRDOFolder.Fields[iPropTag];
        if (oParentPropertyValue != null)
        {
          sParentFolderEntryID = this.MapiBinaryPropValToString(oParentPropertyValue);
        }
      }
      catch (Exception x)
      {
        LogManager.GetInstance().Add(LogManager.SEVERITY_ERROR, x.Message, "MailItem.ParentFolderEntryID");
      }
      finally
      {
        if (oParentRDOFolder != null)
        {
          Marshal.ReleaseComObject(oParentRDOFolder);
          oParentRDOFolder = null;
        }
      }
      return sParentFolderEntryID;
    }
  }

  private string ParentEntryID
  {
    // Cached in m_sParentEntryID. While the cache is empty and a message is loaded, it is filled
    // from the parent folder's EntryID; the folder COM object is released after each attempt, and
    // errors are logged.
    get
    {
      RDOFolder oParentRDOFolder = null;

      try
      {
        if (this.m_rdoMailItem != null && m_sParentEntryID == string.Empty)
        {
          oParentRDOFolder = this.m_rdoMailItem.Parent as RDOFolder;
          if (oParentRDOFolder != null)
          {
            m_sParentEntryID = oParentRDOFolder.EntryID;
          }
        }
      }
      catch (Exception x)
      {
        LogManager.GetInstance().Add(LogManager.SEVERITY_ERROR, x.ToString(), "MailItem.ParentEntryID");
      }
      finally
      {
        if (oParentRDOFolder != null)
        {
          Marshal.ReleaseComObject(oParentRDOFolder);
          oParentRDOFolder = null;
        }
      }
      return m_sParentEntryID;
    }
  }
  #endregion
}
}

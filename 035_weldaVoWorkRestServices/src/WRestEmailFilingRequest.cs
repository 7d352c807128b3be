using weldaVo.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace weldaVo.Work.RestServices
{
  /// <summary>
  /// representation of Email Filing Request resource.<br/>
  /// </summary>
  /// <example>
  /// The following D# example code posts one email filing request.
  /// <code>
  /// // sample data...
  /// const string database = "MyDMS";
  /// const string emailFilePath = @"c:\temp\MyEmail.msg";
  /// const string windowsUser        = "windows_OS_user_id";
  /// const string iwUser             = "weldavo_user_id";
  /// const string iwPw               = "weldavo_password";
  /// const string iwSecret           = "weldavo_secret";
  /// const string serverUrl          = "http://weldavo_server_ip:port/";
  /// const string clientId           = "this_integration_client_id";
  ///
  /// // set up entity and initialize
  /// WEntity ie = new WEntity("RestApiEntity");
  /// int status = ie.Initialize(database);
  ///
  /// // bypass email rendering, with download link override
  /// const string downloadLinkOverride = @"http://fully-qualified-host-name:8084/instance_id/admin/email/download-eml";
  /// const string installationId = "your_installation_id";
  /// string token = IManClientUtilities.GetToken_3_0(serverUrl, database, iwUser, iwPw, "DR");
  /// string pushToken = IManClientUtilities.JwtGetToken_5_0(serverUrl,
  ///   clientId, GetSha512(iwSecret), windowsUser, database, token, out int httpStatus);
  /// WEnumWpcStatueCode pushStatus = IManClientUtilities.AuthenticateForPush_2_1(serverUrl, pushToken, installationId);
  ///
  /// // file property over-rides
  /// WProfile profile = new WProfile();
  /// profile.OverrideProfile = true;
  /// profile.DocProfile.Database = database;
  /// profile.DocProfile.Name = "renamed.eml";
  /// profile.EmailProfile.ClientType = 2;
  /// profile.EmailProfile.SubmitDate = DateTime.Now;
  /// profile.EmailProfile.Status = WEnumEmailStatusCode.wemailCommittingAttachments;
  /// profile.EmailProfile.StatusDescription = "test RS around latest TransactionAPI";
  /// WDMSItem item = new WDMSItem();
  /// item.Database = database;
  /// item.Author = iwUser;
  /// item.Name = "renamed.eml";
  /// item.Type = "eml";
  /// item.Class = "email";
  /// item.SecurityCode = "DEFAULT";
  /// profile.SetDocProfile(item);
  /// profile.DocProfile.SetCustom1("c1");
  /// profile.DocProfile.SetCustom2("c2");
  ///
  /// // POST via WEntity.WSFiling2 method
  /// WDocId id = new WDocId();
  /// Stopwatch sw = new Stopwatch();
  /// sw.Start();
  /// ie.WSFiling2(Convert.ToByte(true), profile, emailFilePath, false, true, 0, ref id);
  /// // check return value via ie.LastCOMErrorCode, which may be zero-length validation messages.
  /// sw.Stop();
  /// ie.Logout();
  ///
  /// // create a WRestEmailFilingRequest object
  /// WRestEmailFilingRequest restService = new WRestEmailFilingRequest(database);
  ///
  /// // set up email filing requests
  /// const string mailboxId = "your_mailbox_id";
  /// const string messageId = "your_message_id";
  /// WRestEmailFilingRequest.FilingRequest fr = new WRestEmailFilingRequest.FilingRequest()
  /// {
  ///   DocProfile =  new WRestEmailFilingRequest.DocProfile()
  ///   {
  ///     Database = database,
  ///     Name = "renamed.eml",
  ///     Author = iwUser,
  ///     Operator = iwUser,
  ///     Type = "eml",
  ///     Class = "email",
  ///     DefaultSecurity = "DEFAULT",
  ///     Extension = "email"
  ///   },
  ///   Filters = new int[] { 0 },
  ///   EmailProfile = new WRestEmailFilingRequest.EmailProfile()
  ///   {
  ///     ClientType = 2,
  ///     DocumentNumber = id.DocNumber,
  ///     EmailGuid = messageId,
  ///     MailboxId = mailboxId,
  ///     MsgId = messageId,
  ///     Operator = iwUser,
  ///     SubmitDate = DateTime.Now,
  ///     Status = (int)WEnumEmailStatusCode.wemailCommittedAttachments,
  ///     StatusDescription = "test RS around latest TransactionAPI"
  ///   },
  ///   Properties = new WRestEmailFilingRequest.FilingProperties()
  /// };
  /// WRestEmailFilingRequest.FilingRequest req = fr;
  /// WRestEmailFilingRequest.FilingRequest[] reqs = new WRestEmailFilingRequest.FilingRequest[] { req };
  /// 
  /// // authenticate to "integration-push" service
  /// IWorkConnector c = new IWorkConnector();
  /// c.Initialize(serverUrl, database, iwUser, iwPw, null, "DR");
  /// IWRestConnector w = c as IWRestConnector;
  ///
  /// // make POST request
  /// int postStatus = restService.Post(reqs);
  /// </code>
  /// </example>
  [ExcludeFromCodeCoverage]
  public class WRestEmailFilingRequest : WRestApiBase
  {
    /// <summary>
    /// REST API operation to operate upon.
    /// </summary>
    private const string OPERATION = "libraries/{0}/email/filing-request";

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="library">Library</param>
    public WRestEmailFilingRequest(string library)
    {
      // The same library applies to every request posted through this object.
      Operation = string.Format(OPERATION, library);
    }

    /// <summary>
    /// Operation
    /// </summary>
    private string Operation
    {
      get;
      set;
    }

    /// <summary>
    /// filing one email request via WRestEmailFilingRequest.
    /// </summary>
    /// <param name="requests">requests.</param>
    /// <returns>"% 100" response http status.</returns>
    public int Post(FilingRequest[] requests)
    {
      Log.TraceEnter();

      System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
      sw.Start();

      // All requests go in one POST, wrapped in PostData, so the body is an object, not a bare
      // array.
      int n = Post<PostData>(Operation, new PostData() { Requests = requests});

      sw.Stop();
      Log.Debug(string.Format("performance: {0} ms", sw.ElapsedMilliseconds));

      Log.TraceExit();
      // The base Post result is returned as is; the doc comment says it is the response status.
      return n;
    }

    /// <summary>
    /// Post Data.
    /// </summary>
    [DataContract]
    public class PostData
    {
      /// <summary>
      /// one filing request.
      /// </summary>
      [DataMember(EmitDefaultValue = false)]
      public FilingRequest[] Requests
      {
        // With EmitDefaultValue false, a null array leaves the member out of the body instead of
        // sending null.
        get; set;
      }
    }

    /// <summary>
    /// one filing request.
    /// </summary>
    [DataContract]
    public class FilingRequest
    {
      /// <summary>
      /// JSON object containing the DMS profile data.
      /// </summary>
      [DataMember(Name="doc_profile", EmitDefaultValue = false)]
      public DocProfile DocProfile
      {
        // Every member of this class is left out when null, so set only the sections that should
        // be sent.
        get; set;
      }
      /// <summary>
      /// Array of gateway filter IDs.
      /// </summary>
      [DataMember(Name = "filters", EmitDefaultValue = false)]
      public int[] Filters
      {
        // An int array; an empty array is still sent, only null is omitted.
        get; set;
      }
      /// <summary>
      /// JSON object containing the email profile data.
      /// </summary>
      [DataMember(Name = "email_profile", EmitDefaultValue = false)]
      public EmailProfile EmailProfile
      {
        get; set;
      }
      /// <summary>
      /// JSON object containing the gateway properties.
      /// </summary>
      [DataMember(Name = "properties", EmitDefaultValue = false)]
      public FilingProperties Properties
      {
        get; set;
      }
    }
    /// <summary>
    /// JSON object containing the DMS profile data.
    /// </summary>
    [DataContract]
    public class DocProfile
    {
      /// <summary>
      /// Database containing the document.
      /// </summary>
      [DataMember(Name = "database",  EmitDefaultValue = false)]
      public string Database
      {
        get; set;
      }
      /// <summary>
      /// Document name.
      /// Required for POST, only if the doc_id is not specified.
      /// </summary>
      [DataMember(Name = "name", EmitDefaultValue = false)]
      public string Name
      {
        get; set;
      }
      /// <summary>
      /// User ID of author field.
      /// </summary>
      [DataMember(Name = "author", EmitDefaultValue = false)]
      public string Author
      {
        get; set;
      }
      /// <summary>
      /// User ID associated with the gateway.
      /// </summary>
      [DataMember(Name = "operator", EmitDefaultValue = false)]
      public string Operator
      {
        get; set;
      }
      /// <summary>
      /// Required for POST.
      /// Document type.
      /// Must not be null.
      /// </summary>
      [DataMember(Name = "type", EmitDefaultValue = false)]
      public string Type
      {
        get; set;
      }
      /// <summary>
      /// Document class.
      /// </summary>
      [DataMember(Name = "class", EmitDefaultValue = false)]
      public string Class
      {
        get; set;
      }
      /// <summary>
      /// Document security. When not specified, this is inherited from the parent folder.
      /// </summary>
      [DataMember(Name = "default_security", EmitDefaultValue = false)]
      public string DefaultSecurity
      {
        get; set;
      }
      /// <summary>
      /// extension of the filing email file.
      /// </summary>
      [DataMember(Name = "extension", EmitDefaultValue = false)]
      public string Extension
      {
        get; set;
      }
    }
    /// <summary>
    /// JSON object containing the email profile data.
    /// </summary>
    [DataContract]
    public class EmailProfile
    {
      /// <summary>
      /// Email client application type.
      /// 2 = MS Office Outlook (weldaVo iOffice plugin).
      /// </summary>
      [DataMember(Name = "client_type", EmitDefaultValue = false)]
      public int ClientType
      {
        // EmitDefaultValue false on value types means zero is never sent, so zero cannot be set on
        // purpose for any int here.
        get; set;
      }
      /// <summary>
      /// Document ID.
      /// </summary>
      [DataMember(Name = "document_number", EmitDefaultValue = false)]
      public int DocumentNumber
      {
        // A document number of 0 is left out of the body.
        get; set;
      }
      /// <summary>
      /// Unique MS Outlook guid for Outlook emails.
      /// - PR_SEARCH_KEY value for Outlook emails.
      /// - PR_ENTRYID value for NGE emails.
      /// </summary>
      [DataMember(Name = "email_guid", EmitDefaultValue = false)]
      public string EmailGuid
      {
        get; set;
      }
      /// <summary>
      /// Folder ID of the parent folder.
      /// </summary>
      [DataMember(Name = "folder_id", EmitDefaultValue = false)]
      public string FolderId
      {
        get; set;
      }
      /// <summary>
      /// Full folder path.
      /// </summary>
      [DataMember(Name = "folder_path", EmitDefaultValue = false)]
      public string FolderPath
      {
        get; set;
      }
      /// <summary>
      /// Required for POST.
      /// Email locale.
      /// </summary>
      [DataMember(Name = "locale", EmitDefaultValue = false)]
      public string Locale
      {
        get; set;
      }
      /// <summary>
      /// Required for POST.
      /// Unique database guid of the Mailbox folder, and not the logical Inbox or Sent Items folders.
      /// </summary>
      [DataMember(Name = "mailbox_id", EmitDefaultValue = false)]
      public string MailboxId
      {
        get; set;
      }
      /// <summary>
      /// Unique msg id.
      /// </summary>
      [DataMember(Name = "msg_id", EmitDefaultValue = false)]
      public string MsgId
      {
        get; set;
      }
      /// <summary>
      /// Windows user id of the original document owner.
      /// </summary>
      [DataMember(Name = "operator", EmitDefaultValue = false)]
      public string Operator
      {
        get; set;
      }
      /// <summary>
      /// Server options.
      /// </summary>
      [DataMember(Name = "options", EmitDefaultValue = false)]
      public int Options
      {
        // Zero options are omitted rather than sent.
        get; set;
      }
      /// <summary>
      /// DMS external system ID as defined in the weldaVo Work 10 Server (Admin Options/DMS).
      /// </summary>
      [DataMember(Name = "project_id", EmitDefaultValue = false)]
      public int ProjectId
      {
        get; set;
      }
      /// <summary>
      /// Server attempts to reupload the document this many times.
      /// </summary>
      [DataMember(Name = "retry_count", EmitDefaultValue = false)]
      public int RetryCount
      {
        get; set;
      }
      /// <summary>
      /// Determines if email attachments are shared within the email.
      /// - 0 = Access to attachments, only referenced within the email.
      /// - 1 = Access to attachments as documents.
      /// </summary>
      [DataMember(Name = "shared_access", EmitDefaultValue = false)]
      public int SharedAccess
      {
        // 0 has a meaning in the list below, yet it is never sent; the server sees the field as
        // absent.
        get; set;
      }
      /// <summary>
      /// Email status when processing attachments.
      /// - 0: Ready to process attachments.
      /// - 1: Restarted processing attachment.
      /// - 2: Committing attachments.
      /// - 3: Committed attachments.
      /// - 4: Failed attachments.
      /// </summary>
      [DataMember(Name = "status", EmitDefaultValue = false)]
      public int Status
      {
        // Status 0, ready to process, is dropped from the body like any other zero.
        get; set;
      }
      /// <summary>
      /// Email status description.
      /// </summary>
      [DataMember(Name = "status_description", EmitDefaultValue = false)]
      public string StatusDescription
      {
        get; set;
      }
      /// <summary>
      /// The wire form of the submit date; when not set directly, it is taken from SubmitDate.
      /// </summary>
      [DataMember(Name = "submit_date", EmitDefaultValue = false)]
      public string submit_date
      {
        get { return submitDate ?? WRestJsonConvert.SerializeDateTime(SubmitDate); }
        set { submitDate = value; }
      }
      private string submitDate;
      /// <summary>
      /// Required for POST.
      /// Date and time the email was submitted.
      /// </summary>
      [IgnoreDataMember]
      public DateTime? SubmitDate
      {
        // Not serialized itself; it is sent through submit_date.
        get; set;
      }
      /// <summary>
      /// Email type.
      /// 0 = Missing or unknown., Mime email, an email saved in an .eml or .msg file.
      /// 1 = MAPI email. This is email extracted from an email client using MAPI.
      /// 2 = Cached email. This email is stored directly in the database.
      /// </summary>
      [DataMember(Name = "type", EmitDefaultValue = false)]
      public int Type
      {
        // Type 0 is omitted, the same as leaving the type unset.
        get; set;
      }
      /// <summary>
      /// Windows user id associated with the email.
      /// weldaVo gateway connector user.
      /// </summary>
      [DataMember(Name = "user", EmitDefaultValue = false)]
      public string User
      {
        get; set;
      }
      /// <summary>
      /// Document version number.
      /// </summary>
      [DataMember(Name = "version", EmitDefaultValue = false)]
      public int Version
      {
        // Version 0 is not sent.
        get; set;
      }
    }
    /// <summary>
    /// JSON object containing the gateway properties.
    /// </summary>
    [CollectionDataContract]
    public class FilingProperties : Dictionary<string, string>
    {
    }
  }
}

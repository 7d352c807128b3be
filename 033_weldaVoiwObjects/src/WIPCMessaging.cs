/*
 * Defines messages passed between processes, serialized through DataContract attributes under the
 * wire names set in each DataMember. Every message derives from WIPCMessageBase, which stamps the
 * current process id and local time during construction. Most subclass constructors then set
 * TypeFullName, a serialized member naming a concrete class. Activity messages add an
 * ActivityType, left Unknown by default and preset by the request and update constructors. The
 * update-manager commands near the end set TypeFullName to fixed names outside this namespace.
 * Payload classes such as result details and update channels carry nested data and have no type
 * name of their own.
 */
using System.Runtime.Serialization;
using weldaVo.iwObjects;
using weldaVo.Utilities;
using System;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// WIPC Base message format class. implement required common attributes.
    /// </summary>
    [DataContract]
    public class WIPCMessageBase
    {
        /// <summary>
        /// PID of the sender process
        /// </summary>
        [DataMember(Name = "sender_proc_id")]
        public Int32 SenderProcId { get; set; }
        /// <summary>
        /// Filled from DateTime.Now in the constructor, so it is local clock time at object
        /// creation, not UTC and not the moment of transmission.
        /// </summary>
        [DataMember(Name = "sent_time")]
        public System.DateTime SentTime { get; set; }
        /// <summary>
        /// The base constructor leaves this null; each subclass constructor assigns it.
        /// </summary>
        [DataMember(Name = "type_full_name")]
        public String TypeFullName { get; set; }


        /// <summary>
        /// Runs before any subclass constructor body, so subclasses can overwrite these values.
        /// </summary>
        public WIPCMessageBase()
        {
            this.SenderProcId = IWorkProcess.GetCurrentProcess().Id;
            this.SentTime = System.DateTime.Now;
        }

    }
    /// <summary>
    /// Message type to notify something to caption area of some particular client. 
    /// </summary>
    [DataContract]
    public class WIPCTextMessage : WIPCMessageBase
    {
        /// <summary>
        /// Content of the Text.
        /// </summary>
        [DataMember(Name = "text", EmitDefaultValue = false)]
        public String Text { get; set; }

        /// <summary>
        /// GetType() returns the runtime type, so a class derived from this one would record its
        /// own full name, not WIPCTextMessage.
        /// </summary>
        public WIPCTextMessage() : base()
        {
            this.TypeFullName = GetType().FullName;
        }
    }




    /*****************************************************************/
    //Message specific to activity

    [DataContract]
    public class WIPCActivity : WIPCMessageBase
    {
        /// <summary>
        /// Activity type.
        /// </summary>
        [DataMember(Name = "activity_type")]
        public WIPCActivityType ActivityType { get; set; }
        
        /// <summary>
        /// Sets Unknown first; derived constructors run afterwards and overwrite ActivityType only
        /// when they need a specific kind.
        /// </summary>
        public WIPCActivity(): base() { 
			TypeFullName = GetType().FullName;
			ActivityType = WIPCActivityType.Unknown; 
			}
    }
    /// <summary>
    /// Message to notify activity is begin.
    /// </summary>
    [DataContract]
    public class WIPCActivityBegin : WIPCActivity
    {
      /// <summary>
      /// Description of the activity.
      /// </summary>
      [DataMember(Name = "description")]
      public String Description { get; set; }

      /// <summary>
      /// ActivityType is not reassigned here, so a begin message carries Unknown unless the caller
      /// sets it.
      /// </summary>
      public WIPCActivityBegin(): base() { TypeFullName = GetType().FullName; }
    }

    /// <summary>
    /// Message to counting processing number in activity.
    /// </summary>
    [DataContract]
    public class WIPCActivityCounting : WIPCActivity
    {
        /// <summary>
        /// Current processing number.
        /// </summary>
        [DataMember(Name = "current_count")]
        public Int32 CurrentCount { get; set; }
        /// <summary>
        /// Total number of activity should be processed.
        /// </summary>
        [DataMember(Name = "total_count")]
        public Int32 TotalCount { get; set; }

        /// <summary>
        /// No check ties the two counts together; for example, CurrentCount 3 with TotalCount 10 is
        /// only a report, and nothing here keeps it within range.
        /// </summary>
        public WIPCActivityCounting(): base() { TypeFullName = GetType().FullName; }
    }

    /// <summary>
    /// A payload element rather than a message: it has no base class, no sender stamp and no
    /// TypeFullName.
    /// </summary>
    [DataContract]
    public class WIPCActivityResultDetail
    {
      /// <summary>
      /// id for the result.
      /// </summary>
      [DataMember(Name = "item_id")]
      public String ItemId { get; set; }
      /// <summary>
      /// description of the result.
      /// </summary>
      [DataMember(Name = "item_description")]
      public String ItemDescription { get; set; }
      /// <summary>
      /// url of the result.
      /// </summary>
      [DataMember(Name = "item_link")]
      public String ItemLink { get; set; }

      [DataMember(Name = "item_additional_info")]
      public String ItemAdditionalInfo { get; set; }
    }

    /// <summary>
    /// Serializes the four inherited item_* members plus error_description.
    /// </summary>
    [DataContract]
    public class WIPCActivityErrorDetail : WIPCActivityResultDetail
    {
      [DataMember(Name = "error_description")]
      public String ErrorDescription { get; set; }
    }

    /// <summary>
    /// Message to notify activity has ended.
    /// </summary>
    [DataContract]
    public class WIPCActivityEnd : WIPCActivity
    {
        /// <summary>
        /// Result description of activity.
        /// </summary>
        [DataMember(Name = "result_description", EmitDefaultValue = false)]
        public String ResultDescription { get; set; }

        /// <summary>
        /// With EmitDefaultValue false, a null array or description is left out of the output
        /// instead of being written as null.
        /// </summary>
        [DataMember(Name = "result_details", EmitDefaultValue = false)]
        public WIPCActivityResultDetail[] ResultDetails { get; set; }

        /// <summary>
        /// Keeps the Unknown activity type from the base constructor.
        /// </summary>
        public WIPCActivityEnd(): base() { 
			TypeFullName = GetType().FullName; 
			}
    }
    [DataContract]
    public class WIPCActivityError : WIPCActivity
    {
        /// <summary>
        /// Error description of activity.
        /// </summary>
        [DataMember(Name = "error_description", EmitDefaultValue = false)]
        public String ErrorDescription { get; set; }

        /// <summary>
        /// Omitted from the output when null, like the description above.
        /// </summary>
        [DataMember(Name = "error_details", EmitDefaultValue = false)]
        public WIPCActivityErrorDetail[] ErrorDetails { get; set; }

        /// <summary>
        /// Also leaves ActivityType as Unknown.
        /// </summary>
        public WIPCActivityError() : base() { 
			TypeFullName = GetType().FullName; 
			}
    }

    [DataContract]
    public class WIPCPromptRequest : WIPCActivity
    {
        /// <summary>
        /// Message text client should prompt.
        /// </summary>
        [DataMember(Name = "message_text")]
        public String MessageText { get; set; }

        /// <summary>
        /// iwl:// to be executed if "Yes" pressed.
        /// </summary>
        [DataMember(Name = "iwl_on_ok")]
        public String IWLOnOK { get; set; }

        /// <summary>
        /// Button list the prompt dialog. Check MessageBoxButtons enum for valid types
        /// </summary>
        [DataMember(Name = "buttons")]
        public Int32 Buttons { get; set; }

        /// <summary>
        /// Order matters: the base constructor sets Unknown, then this body replaces it with
        /// Prompt.
        /// </summary>
        public WIPCPromptRequest()
            : base()
        {
            TypeFullName = GetType().FullName;
            ActivityType = WIPCActivityType.Prompt;
        }
    }
    /// <summary>
    /// Request of client to restart itself.
    /// </summary>
    [DataContract]
    public class WIPCRestartRequest : WIPCActivity
    {
        /// <summary>
        /// Carries no fields of its own; the type name and the Restart activity type alone convey
        /// the request.
        /// </summary>
        public WIPCRestartRequest()
            : base()
        {
            TypeFullName = GetType().FullName;
            ActivityType = WIPCActivityType.Restart;
        }
    }
    /// <summary>
    /// Request about a file opened by a non-integrated application.
    /// </summary>
    [DataContract]
    public class WIPCNonIntegratedRequest : WIPCMessageBase
    {
        /// <summary>
        /// Path of the opened file
        /// </summary>
        [DataMember(Name = "file_path")]
        public String FilePath { get; set; }
        /// <summary>
        /// Id and name of the process that opened the file, as distinct from SenderProcId, which
        /// the base constructor takes from the current process.
        /// </summary>
        [DataMember(Name = "open_proc_id")]
        public Int32 OpenProcId { get; set; }
        [DataMember(Name = "open_proc_name")]
        public String OpenProcName { get; set; }

        /// <summary>
        /// Derives straight from WIPCMessageBase, so it has no ActivityType.
        /// </summary>
        public WIPCNonIntegratedRequest()
            : base()
        {
            TypeFullName = GetType().FullName;
        }
    }


	#region UpdateManager Activity

		/// <summary>
		/// IsRequired members must be present when deserializing, or deserialization fails.
		/// </summary>
		[DataContract]
	public class WIPCUpdatedProductDetail
	{
		[DataMember(Name = "description", IsRequired = true)]
		public String Description { get; set; }
		[DataMember(Name = "id", IsRequired = true)]
		public String ID { get; set; }
		/// <summary>
		/// With EmitDefaultValue false, a false flag is omitted, and a missing key reads back as
		/// false.
		/// </summary>
		[DataMember(Name = "up_to_date", EmitDefaultValue = false)]
		public Boolean UpToDate { get; set; }
		[DataMember(Name = "installed", EmitDefaultValue = false)]
		public Boolean Installed { get; set; }
	}

	[DataContract]
	public class WIPCUpdateChannel
	{
		[DataMember(Name = "id", IsRequired = true)]
		public String ID { get; set; }
		[DataMember(Name = "description", IsRequired = true)]
		public String Description { get; set; }
		[DataMember(Name = "what_is_new", IsRequired = true)]
		public String WhatIsNew { get; set; }

		[DataMember(Name = "products", EmitDefaultValue = false)]
		public WIPCUpdatedProductDetail[] Products { get; set; }
	}

	[DataContract]
	public class WIPCUpdateChannels
	{
		/// <summary>
		/// All three members are required; only disable_channel_selection may be absent.
		/// </summary>
		[DataMember(Name = "selected_channel", IsRequired = true)]
		public String SelectedChannel { get; set; }
		[DataMember(Name = "channels", IsRequired = true)]
		public WIPCUpdateChannel[] Channels { get; set; }
		[DataMember(Name = "autodownload", IsRequired = true)]
		public Boolean AutoDownload { get; set; }
		[DataMember(Name = "disable_channel_selection")]
		public Boolean DisableChannelSelection { get; set; }

	}

	[DataContract]
	public class WIPCUpdateAvailableData
	{
		[DataMember(Name = "update_channels", IsRequired = true)]
		public WIPCUpdateChannels UpdateChannels { get; set; }
	}

    [DataContract]
    public class WIPCUpdateAvailable : WIPCActivity
    {
      [DataMember(Name = "data")]
      public WIPCUpdateAvailableData Data { get; set; }

      /// <summary>
      /// ActivityType becomes UpdateAvailable after the base constructor's Unknown.
      /// </summary>
      public WIPCUpdateAvailable()
            : base()
        {
            TypeFullName = GetType().FullName;
            ActivityType = WIPCActivityType.UpdateAvailable;
        }
    }

	[DataContract]
	public class WIPCUpdateDownloadedData
	{
		[DataMember(Name = "result", IsRequired = true)]
		public Boolean Result { get; set; }

		/// <summary>
		/// Left out of the output when null, for example on success.
		/// </summary>
		[DataMember(Name = "error", EmitDefaultValue = false)]
		public String Error { get; set; }

	}

	[DataContract]
	public class WIPCUpdateDownloaded : WIPCActivity
    {
      [DataMember(Name = "data")]
      public WIPCUpdateDownloadedData Data { get; set; }

      public WIPCUpdateDownloaded()
            : base()
        {
            TypeFullName = GetType().FullName;
            ActivityType = WIPCActivityType.UpdateDownloaded;
        }
    }

	[DataContract]
	public class WIPCUpdateInstalled : WIPCActivity
	{
		/// <summary>
		/// Reuses the same data type as the update-available message. Both members are dropped from
		/// the output when null or false.
		/// </summary>
		[DataMember(Name = "data", EmitDefaultValue = false)]
		public WIPCUpdateAvailableData Data { get; set; }

		[DataMember(Name = "restart_machine", EmitDefaultValue = false)]
		public Boolean RestartMachine { get; set; }

		public WIPCUpdateInstalled()
			: base()
		{
			TypeFullName = GetType().FullName;
			ActivityType = WIPCActivityType.UpdateInstalled;
		}
	}
    [DataContract]
    public class WIPCDownloadingUpdate : WIPCActivity
    {
      /// <summary>
      /// Carries no data; the Download activity type is the whole signal.
      /// </summary>
      public WIPCDownloadingUpdate()
            : base()
        {
            TypeFullName = GetType().FullName;
            ActivityType = WIPCActivityType.Download;
        }
    }

	/// <summary>
	/// A plain message, not an activity; host_url must be present when deserializing.
	/// </summary>
	[DataContract]
	public class WIPCDownloadRequest : WIPCMessageBase
	{
		[DataMember(Name = "host_url", IsRequired = true)]
		public String HostUrl { get; set; }

		[DataMember(Name = "download_now")]
		public Boolean DownloadNow { get; set; }
        public WIPCDownloadRequest()
            : base()
        {
            TypeFullName = GetType().FullName;
        }
    }

	[DataContract]
	public class WIPCInstallUpdateMessage : WIPCMessageBase
	{
		[DataMember(Name = "update_channel")]
		public String ChannelId { get; set; }
		[DataMember(Name = "session_id")]
		public Int32 SessionId { get; set; }

		/// <summary>
		/// The base constructor still runs implicitly. TypeFullName is a fixed string in another
		/// namespace rather than this class's own name, so it stays the same for any subclass.
		/// </summary>
		public WIPCInstallUpdateMessage()
		{
			TypeFullName = "weldaVoStayExecCommon.WIPCInstallUpdateMessage";
		}
	}

	[DataContract]
	public class WIPCCheckForUpdateManualMessage : WIPCMessageBase
	{
		[DataMember(Name = "session_id")]
		public Int32 SessionId { get; set; }

		/// <summary>
		/// Same fixed-name scheme as the install message; SessionId is only carried and never
		/// filled in here.
		/// </summary>
		public WIPCCheckForUpdateManualMessage()
		{
			TypeFullName = "weldaVoStayExecCommon.WIPCCheckForUpdateManualMessage";
		}
	}

	[DataContract]
	public class WIPCCheckForUpdateMessage : WIPCMessageBase
	{
		[DataMember(Name = "session_id")]
		public Int32 SessionId { get; set; }

		/// <summary>
		/// Also uses a fixed TypeFullName instead of GetType().FullName.
		/// </summary>
		public WIPCCheckForUpdateMessage()
		{
			TypeFullName = "weldaVoStayExecCommon.WIPCCheckForUpdateMessage";
		}
	}

	[DataContract]
	public class WIPCUpdateManagerSettingsChangedMessage : WIPCMessageBase
	{
		[DataMember(Name = "update_channel_id")]
		public String UpdateChannelId { get; set; }
		[DataMember(Name = "auto_download_update")]
		public Boolean AutoDownloadUpdate { get; set; }
		[DataMember(Name = "session_id")]
		public Int32 SessionId { get; set; }

		/// <summary>
		/// Sends the chosen channel and auto-download setting together with a session id, under a
		/// fixed type name.
		/// </summary>
		public WIPCUpdateManagerSettingsChangedMessage()
		{
			TypeFullName = "weldaVoStayExecCommon.WIPCUpdateManagerSettingsChangedMessage";
		}
	}

	#endregion

    #region Offline Listing
    [DataContract]
    public class WIPCOfflineListingBegin : WIPCActivity
    {
        /// <summary>
        /// Sets the OfflineListing activity type after the base constructor has set Unknown.
        /// </summary>
        public WIPCOfflineListingBegin()
            : base()
        {
            TypeFullName = GetType().FullName;
            ActivityType = WIPCActivityType.OfflineListing;
        }
    }
    /// <summary>
    /// A payload entry, not a message; only file_path is required when deserializing.
    /// </summary>
    [DataContract]
    public class WIPCOfflineFile
    {
        [DataMember(Name = "file_path", IsRequired = true)]
        public string FilePath { get; set; }

        [DataMember(Name = "iwl_base")]
        public string BaseIWL { get; set; }

        [DataMember(Name = "doc_description")]
        public string DocDescription { get; set; }
    }
    #endregion
}

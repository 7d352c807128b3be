/*
 * Holds the state of an email filing profile as get/set properties over private fields. There is
 * no validation or side effect, so each value a caller assigns is returned unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using weldaVo.IWInterfaces;
using System.Xml.Serialization;

namespace weldaVo.iwObjects
{
	public class WEmailFilingProfile : IWEmailFilingProfile
	{
		/// <summary>
		/// Fields without initializers start at zero or null until a caller sets them.
		/// </summary>
		private int m_inDocnum;
		private string m_strGuid;
		private string m_strFolderID;
		private string m_strFolderPath;
		private string m_strMailboxID;
		private string m_strMessageID;
		private string m_strOperator;
		private int m_iOptions;
		private int m_iRetryCount;
		private int m_iSharedAccess;
		private int m_iStatus;
		private string m_strStatusDescription;
		private int m_iType;
		private string m_strUser;
		private int m_iversion;

		/// <summary>
		/// The client type defaults to WEMClientTAP.
		/// </summary>
		private WEMClientType m_clienttype = WEMClientType.WEMClientTAP;
		public WEMClientType ClientType
		{
			get => m_clienttype;
			set => m_clienttype = value;
		}
		/// <summary>
		/// Stored as int, so document numbers here are limited to the 32-bit range.
		/// </summary>
		public int DocumentNumber
		{
			get => m_inDocnum;
			set => m_inDocnum = value;
		}
		public string EmailGuid
		{
			get => m_strGuid;
			set => m_strGuid = value;
		}
		public string FolderID
		{
			get => m_strFolderID;
			set => m_strFolderID = value;
		}
		public string FolderPath
		{
			get => m_strFolderPath;
			set => m_strFolderPath = value;
		}

		/// <summary>
		/// The locale defaults to "en" when none is assigned.
		/// </summary>
		private string m_strLocale = "en";
		public string Locale
		{
			get => m_strLocale;
			set => m_strLocale = value;
		}
		public string MailboxID
		{
			get => m_strMailboxID;
			set => m_strMailboxID = value;
		}
		public string MessageID
		{
			get => m_strMessageID;
			set => m_strMessageID = value;
		}
		public string Operator
		{
			get => m_strOperator;
			set => m_strOperator = value;
		}
		public int Options
		{
			get => m_iOptions;
			set => m_iOptions = value;
		}

		/// <summary>
		/// Starts as string.Empty, so readers get an empty string rather than null before any
		/// assignment.
		/// </summary>
		private string m_strProjectID = string.Empty;
		public string ProjectID
		{
			get => m_strProjectID;
			set => m_strProjectID = value;
		}
		public int RetryCount
		{
			get => m_iRetryCount;
			set => m_iRetryCount = value;
		}
		public int SharedAccess
		{
			get => m_iSharedAccess;
			set => m_iSharedAccess = value;
		}
		public int Status
		{
			get => m_iStatus;
			set => m_iStatus = value;
		}
		public string StatusDescription
		{
			get => m_strStatusDescription;
			set => m_strStatusDescription = value;
		}

		/// <summary>
		/// Initialized from the local DateTime.Now at construction, so a SubmitDate that is never
		/// assigned holds the moment the profile was created.
		/// </summary>
		private DateTime dtSubmitDate = DateTime.Now;
		public DateTime SubmitDate
		{
			get => dtSubmitDate;
			set => dtSubmitDate = value;
		}
		public int Type
		{
			get => m_iType;
			set => m_iType = value;
		}
		public string User
		{
			get => m_strUser;
			set => m_strUser = value;
		}
		public int version
		{
			get => m_iversion;
			set => m_iversion = value;
		}
	}
}

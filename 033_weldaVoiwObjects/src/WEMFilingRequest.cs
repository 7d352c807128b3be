/*
 * Holds an email filing request: an operation and a request type that default to filing and
 * by-rule, plus an email filing profile, a document profile and a string list, each created when
 * the object is built. Server, Database and ServerName are not stored here. They read and write
 * through the document profile, so they share state with DocProfile.
 */
using System.Diagnostics.CodeAnalysis;
using weldaVo.IWInterfaces;
using System.Xml.Serialization;

namespace weldaVo.iwObjects
{
	public class WEMFilingRequest : IWEMFilingRequest
	{
		private string ID;

		public WEMFilingRequest()
		{
			EffectiveRights = WSAccessRights.RightRead;
		}

		public IWStrings Filters { get; }

		private WEMOperation m_ops = WEMOperation.wemopfiling;
		public WEMOperation Operation
		{
			get => m_ops;
			set => m_ops = value;
		}
		public IWStrings OtherProperties
		{
			get { return m_strs; }
		}

		private IWEmailFilingProfile m_emailprofile = new WEmailFilingProfile();

		private IWDocument m_docprofile = new WDocument();
		public IWDocument DocProfile
		{
			get { return m_docprofile; }
		}

		private WEMFilingRequestType m_requestType = WEMFilingRequestType.wemtypebyrule;
		public WEMFilingRequestType RequestType
		{
			get => m_requestType;
			set => m_requestType = value;
		}


		public IWObject CreateMultiple(IWStrings EMObjectIDs)
		{
			return null;
		}
		public IWEmailFilingProfile EmailFilingProfile
		{
			get { return m_emailprofile; }
		}
		public void Refresh()
		{
		}
		public void Update()
		{
		}

		private IWStrings m_strs = new WStrings();

		/// <summary>
		/// IDs are compared case-insensitively. A null wObject is compared as a null ID, and
		/// string.Compare treats two nulls as equal.
		/// </summary>
		public bool HasSameID(IWObject wObject)
		{
			if (0 != string.Compare(ID, wObject?.ObjectID, true))
			{
				return false;
			}

			return true;
		}

		public string ObjectID => ID;
		public WSTypes ObjectType => WSTypes.WSEmail;
		public WSAccessRights EffectiveRights { get; set; }
		public string InternalID { get; set; }

		/// <summary>
		/// These members are forwarded to the document profile. The null checks make the getters
		/// return null and the setters do nothing when no profile exists.
		/// </summary>
		public IWWeldaVoServer Server => DocProfile?.Server;
		public string Database
		{
			get => DocProfile?.Database;
			set
			{
				if (null != DocProfile) DocProfile.Database = value;
			}
		}
		public string ServerName
		{
			get => DocProfile?.ServerName;
			set
			{
				if (null != DocProfile) DocProfile.ServerName = value;
			}
		}
		public string ExtensionID { get; set; }
	}
}

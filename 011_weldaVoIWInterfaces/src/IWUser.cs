using System.Runtime.InteropServices;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IWUser
#else
    [Guid("A3B437D9-1C12-4C4F-9175-39D92F971057")]
	[ComVisible(true)]
	public interface IWUser
#endif
    {
		///<summary>
		///DistinguishedName
		///
		///The full location of the user in the Active Directory.	
		///
		///This is for Collaboration Only, and is not applicable in Integration.	
		///
		///The value will be set via the API, and sent to Collaboration as new AD accounts are created.
		///
		///</summary>
		string distinguished_name { get; set; }

		///<summary> email	
		///
		///The email address of the user.	
		///
		///This is for Collaboration Only, and is not applicable in Integration.	
		///
		///The value will be set via the API, and sent to Collaboration as new AD accounts are created.
		///
		///</summary>
		string email { get; set; }

		///<summary>full_name	
		///The first and last name of the user	
		///</summary>
		string full_name { get; set; }

		///<summary>id	
		///The login name of the user	
		///
		///This is for Collaboration Only, and is not applicable in Integration.	
		///</summary>
		string id { get; set; }

		///<summary>is_external	
		///Whether or not the user is internal or an external user	
		///
		///This is for Collaboration Only, and is not applicable in Integration.	
		///</summary>
		bool is_external { get; set; }

		///<summary>location	
		///A user-defined string that can identify them	
		///While this can be used for anything, often times it will be used to identify office locations
		///</summary>
		string location { get; set; }

		///<summary>phone	
		///Phone number	
		///
		///This is for Collaboration Only, and is not applicable in Integration.</summary>
		string phone { get; set; }

		///<summary>preferred_database	
		///The name of the database that the user prefers to work in	
		///
		///@if integration	
		///Only WorkSite is the preferred database in Integration.	
		///
		///@endif	</summary>
		string preferred_database { get; set; }

		///<summary>sync_id	
		///Document Sync id for the user	
		///
		///This is used for Offline access. Each user must be assigned a unique identifier for their local offline instance.	
        ///</summary>
		string sync_id { get; set; }

		///<summary>user_domain	
		///The default user domain	
		///
		///This is for Collaboration Only, and is not applicable in Integration.	
		///</summary>
		string user_domain { get; set; }

		///<summary>user_id	
		///The user_id is synonymous with the distinguished name, minus the domain components.	
		///
		///This is for Collaboration Only, and is not applicable in Integration.	
		///</summary>
		string user_id { get; set; }

		/// <summary>user_nos	
		///The user number
		///
		///When an external user is provisioned, the CF API will generate the value automatically and stash it in the directory. First time the user is queried by the API, it will be populated in the external API.
		///
		///In Integration, this value will be populated the first time the user's details are looked up via the API, but it is not stored on the remote profile.
		///</summary>
		int user_nos { get; set; }

        ///<summary>share_jwt	
        ///A JWT token used to authenticate file access for email share.
        ///</summary>
        string share_jwt { get; set; }

    }
}

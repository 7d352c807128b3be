/*
 * Internal enum that tags a credential component as user name, user ID file or password, numbered
 * 0 to 2.
 */
namespace Lorrono.API.Export
{
	internal enum KVCredKeyType
	{
		KVCredKeyType_UserName,
		KVCredKeyType_UserIdFile,
		KVCredKeyType_Password
	}
}

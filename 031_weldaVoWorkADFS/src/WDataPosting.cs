/*
 * Declares the delegate for data-posting events and a tree of string constants shared inside the
 * assembly. The constants are grouped by area into nested static classes: ADFS and Kerberos
 * markers, OAuth2 parameters, registry key paths and value names, a local configuration folder and
 * file name, and REST header names, content types, HTTP methods, operation paths and query names.
 */
namespace weldaVo.Work.ADFS
{
    /// <summary>
    /// Handlers receive the sender and a WDataPostingEventArgs instance, so any method with this
    /// shape can be attached.
    /// </summary>
    public delegate void PostDataHandler(object sender, WDataPostingEventArgs e);

    #region Internal Defines
    /// <summary>
    /// Being internal, the constants are visible only inside this assembly; the nested classes
    /// group them by area.
    /// </summary>
    internal static class WConstants
    {
        internal static class ADFS
        {
            public const string KEYWORD_REFRESH_TOKEN = "refresh token";
            /// <summary>
            /// A composite format string: string.Format fills {0} with one argument, so "host"
            /// gives "IMDMSSVC/host".
            /// </summary>
            public const string FORMAT_KERBEROS_SERVICE = "IMDMSSVC/{0}";
            public const string TARGET_PREFIX = "solleNix:";
            /// <summary>
            /// Keeps the trailing '=' of a name=value pair, which KEYWORD_SAMLRESPONSE leaves out.
            /// </summary>
            public const string TOKEN_SAMLRESPONSE = "samlresponse=";
            public const string KEYWORD_SAMLRESPONSE = "samlresponse";
            public const string KEYWORD_STRATUSRESPONSE = "stratusresponse";
            public const string KEYWORD_FORM = "form";
            public const string TOKEN_WIALOGIN = "/adfs/ls/wia";
            /// <summary>
            /// Takes one format argument, so "abc" gives "X-Kerberos-Token: abc", the text of a
            /// single header line.
            /// </summary>
            public const string FORMAT_X_KERBEROS_TOKEN = "X-Kerberos-Token: {0}";
            public const string TARGET_REFRESH_TOKEN = "Access:";
        }
        internal static class OAUTH2
        {
            public const string KEYWORD_CODE = "code";
            public const string KEYWORD_STATE = "state";
            /// <summary>
            /// The OAuth 2.0 PKCE code challenge method name for a SHA-256 challenge.
            /// </summary>
            public const string CODE_CHALLENGE_METHOD = "S256";

            public const string SCOPE_OPENID = "openid";
            /// <summary>
            /// Holds both scopes in one string, with the separating space already percent-encoded
            /// as %20.
            /// </summary>
            public const string SCOPE_OPENID_PROFILE = "openid%20profile";
            public const string SCOPE_USER = "user";
        }

        internal static class Registry
        {
            /// <summary>
            /// A path relative to a registry hive; the hive itself is not part of the string.
            /// </summary>
            public const string KEY_ADFS = "Software\\weldaVo\\Work\\10.0\\ADFS";
            /// <summary>
            /// This key and the next repeat the KEY_ADFS text with one more segment, so a change to
            /// KEY_ADFS does not carry over to them unless they are edited too.
            /// </summary>
            public const string KEY_AUTOMATION = "Software\\weldaVo\\Work\\10.0\\ADFS\\Automation";
            public const string KEY_REGISTERED_SERVERS = "Software\\weldaVo\\Work\\10.0\\ADFS\\RegisteredServers";
            public const string VALUE_DEBUGLOG = "DebugLog";
            public const string VALUE_SERVERWHITELIST = "ServerWhiteList";
            public const string VALUE_CHECK_SERVER_COMPATIBILITY = "CheckServerCompatibility";
            public const string VALUE_USEREMAIL = "UserEmail";
            public const string VALUE_PREFERRED_LOGINTYPE = "PreferredLoginType";
            public const string VALUE_REVOKE_TOKEN = "RevokeToken";
            public const string VALUE_TOKEN_CACHING = "TokenCaching";

        }

        internal static class Configs
        {
            /// <summary>
            /// A relative folder path with a backslash separator; it names no root folder.
            /// </summary>
            public const string LOCALAPP_FOLDER = "weldaVo\\Work\\Configs";
            public const string TRANSLATION_FILENAME = "iwLoginTranslation.xml";
        }

        internal static class Rest
        {
            public const string X_AUTH_TOKEN = "X-Auth-Token";
            /// <summary>
            /// The multipart content type below is built from this constant, so the boundary sent
            /// in the header and the one written in the body stay the same text.
            /// </summary>
            public const string BOUNDARY = "----------e782bfb09c444ec0af47af8ceac32fb1";
            public const string CONTENT_TYPE_APP_JSON = "application/json; charset=utf8";
            /// <summary>
            /// Joined at compile time, so its boundary always equals BOUNDARY.
            /// </summary>
            public const string CONTENT_TYPE_MULTIPART_FORMDATA = "multipart/form-data; boundary=" + BOUNDARY;
            public const string KEY_SET_COOKIE = "Set-Cookie";
            public const string KEY_PATH_EQ = "Path=/";
            public const string METHOD_DELETE = "DELETE";
            public const string METHOD_PATCH = "PATCH";

            /// <summary>
            /// Operation paths are written without a leading slash.
            /// </summary>
            public const string OP_LOGOUT = "session/logout";
            public const string OP_LOGIN = "session/login";
            public const string OP_NETWORK_LOGIN = "session/network-login";
            public const string OP_KERBEROS_LOGIN = "session/kerberos-login";
            public const string OP_SAML_LOGIN = "session/saml-login";
            public const string OP_APPLICATION_LOGIN = "session/application-login";

            public const string OP_OAUTH2_AUTHORIZE = "auth/oauth2/authorize";
            public const string OP_OAUTH2_TOKEN = "auth/oauth2/token";
            public const string OP_OAUTH2_REVOKE_TOKEN = "auth/oauth2/revoke-token";

            public const string OP_API = "api";
            public const string OP_CUSTOMERS = "customers";
            public const string OP_SYSTEM_CONFIG = "system/config";
            public const string OP_USERS_ME = "users/me";
            public const string OP_USERS = "users";

            public const string QUERY_PERSONA = "persona";
            public const string QUERY_APPNAME = "application_name";
            public const string QUERY_USER = "user_id";
            public const string QUERY_PASSWORD = "password";
            public const string QUERY_SAML_TOKEN = "saml_token";
            public const string QUERY_KERBEROS_TOKEN = "kerberos_token";
            public const string QUERY_LOGIN_TOKEN = "login_token";
            public const string QUERY_FEATURES = "features";
            public const string VALUE_APP_WEBMOBILE = "Web Mobile";
            public const string VALUE_PERSONA_MASTER = "login";
            public const string VALUE_PERSONA_USER = "user";
            public const string VALUE_MAX_AGE = "max_age";
            public const string VALUE_V1 = "v1";
            public const string VALUE_V2 = "v2";
            public const string VALUE_WORKSITE = "worksite";
            public const string VALUE_LINKSITE = "linksite";
            public const string VALUE_NEAR = "near";
        }
    }
    #endregion Internal Defines


}

/*
 * Wraps the server's session, OAuth2, API-discovery, system-config and user endpoints as static
 * delegate properties that can be reassigned. Each one builds a URL from a host string, runs at
 * most one HTTP request and returns an int status, where 200 means success. Parsed JSON results
 * come back through out parameters as the nested data-contract classes. On a non-200 reply the raw
 * body, or on an exception its message, goes into one shared static last-error string. The four
 * explicit and ticket logins share a PUT helper that yields a refresh token; PreLoginApi and
 * PostLoginApi share a GET helper, and PreLoginApi caches its reply per host.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;

using weldaVo.Work.RestServices;

namespace weldaVo.Work.ADFS {

   /// <summary>
   /// Work REST API login/logout
   /// </summary>
   internal class WRestLogin {

      /// <summary>
      /// Read-only view of the error text left by the most recent delegate that recorded one. Most
      /// delegates overwrite it only on failure, so read it right after a call that returned
      /// something other than 200.
      /// </summary>
      internal static string LastError {
         get { return _lastError; }
      }

      /// <summary>
      /// Shared by every delegate and helper in the class. Only ApplicationLogin,
      /// ApplicationOauthLogin and Login clear it at the start of a call. After a successful call
      /// to any other delegate it still holds whatever an earlier call left.
      /// </summary>
      static string _lastError = string.Empty;

      #region implement REST API calling delegates

      /// <summary>
      /// Application Login delegate: 
      /// If login successfully, ErrorCode will equal 200.
      /// To call this method, you need to get a refresh token first (see OAuth2 spec for details). 
      /// </summary>
      internal static Func_T1_T2_T3_T4out<string, string, string, JsonAppLoginOutput, int> ApplicationLogin { get; set; } =
         (string hostUri, string appName, string refreshToken, out JsonAppLoginOutput jsonOutput) => {
            // Starts at 0 so the failure simulation can fill in its own code by reference. When
            // the simulation does not fire, the HTTP status replaces it.
            int errorCode = 0;
            jsonOutput = null;
            _lastError = string.Empty;

            // With the simulation option on, the simulation may short-circuit the call before any
            // request is built. It then returns its chosen code and fills _lastError directly
            // through the ref argument.
            if (WLoginOptions.SimulateLoginFailure) {
               if ((new LoginFailureSimulation()).SimulateTokenRevoked(hostUri, ref errorCode, ref _lastError)) {
                  return errorCode;
               }
            }

            // Login endpoints are called before any session token exists, so the request is told
            // not to require one.
            var request = new WHttpPutRequest {
               AuthTokenRequired = false,
            };

            try {
               var uri = string.Format("{0}/api/v1/{1}", hostUri.TrimEnd('/'), "session/application-login");
               var jsonInput = new JsonAppLoginInput {
                  ApplicationName = appName,
                  LoginToken = refreshToken,
                  Persona = "user"
               };

               Logger.LogMessage(uri);

               var jsonResponse = string.Empty;
#pragma warning disable CS0168, CS0219
               // The request body is the JSON form of jsonInput, using the DataMember names
               // (application_name, login_token, persona). The response body comes back through
               // the ref string.
               request.Execute(uri, WRestJsonConvert.ToJsonString(jsonInput), ref jsonResponse);
#pragma warning restore CS0168, CS0219
               // The status is captured before branching, so a non-200 reply is returned as-is and
               // its body becomes the error text. jsonOutput then stays null.
               if ((errorCode = request.LastReturnCode) == 200) {
                  jsonOutput = WRestJsonConvert.FromJsonString<JsonAppLoginOutput>(jsonResponse);
               } else {
                  _lastError = jsonResponse;
               }
            } catch (Exception ex) {
               // Exceptions thrown while building, sending or parsing all end here, so a 200 reply
               // whose body fails to parse can still report 200 with jsonOutput null.
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               // If the request never received a status, LastReturnCode is 0. That is replaced by
               // 1 so callers never mistake it for the untouched initial value. For example, a
               // connection failure gives 0 and then 1; a parse error after a 401 gives 401.
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// network user login
      /// </summary>
      internal static Func_T1_T2_T3_T4out<string, string, string, string, int> NetworkLogin { get; set; } =
         (string hostUri, string domainUserId, string password, out string refreshToken) => {
            #region login using explicit username + password
            // Domain (network) users log in at session/network-login. Virtual users use
            // session/login instead, with the same body shape.
            var uri = string.Format("{0}/api/v1/{1}", hostUri.TrimEnd('/'), "session/network-login");
            // Persona here is "login", while ApplicationLogin sends "user". The login step yields
            // a refresh token that ApplicationLogin then exchanges.
            var jsonInput = new JsonExplicitLoginInput {
               ApplicationName = "Web Mobile",
               UserId = domainUserId,
               Password = password,
               Persona = "login"
            };

            // The refresh token comes back through the out parameter only when Login sees a 200.
            // Otherwise it is an empty string.
            return Login(uri, jsonInput, out refreshToken);
            #endregion
         };

      /// <summary>
      /// virtual user (not domainuser) login.
      /// </summary>
      internal static Func_T1_T2_T3_T4out<string, string, string, string, int> VirtualLogin { get; set; } =
         (string hostUri, string virtualUserId, string password, out string refreshToken) => {
            #region login using explicit username + password
            // Same JsonExplicitLoginInput body as NetworkLogin; only the endpoint path differs.
            var uri = string.Format("{0}/api/v1/{1}", hostUri.TrimEnd('/'), "session/login");
            var jsonInput = new JsonExplicitLoginInput {
               ApplicationName = "Web Mobile",
               UserId = virtualUserId,
               Password = password,
               Persona = "login"
            };

            return Login(uri, jsonInput, out refreshToken);
            #endregion
         };

      /// <summary>
      /// SAML ticket login. It takes hostUri, token and refresh token output as input. 
      /// If login successfully, ErrorCode will equal 200.
      /// </summary>
      internal static Func_T1_T2_T3out<string, string, string, int> SamlLogin { get; set; } =
         (string hostUri, string token, out string refreshToken) => {
            #region login using saml ticket - token
            // The SAML ticket is sent as saml_token in a JSON body, and the reply is handled by
            // the shared Login helper.
            var uri = string.Format("{0}/api/v1/{1}", hostUri.TrimEnd('/'), "session/saml-login");
            var jsonInput = new JsonSamlLoginInput {
               ApplicationName = "Web Mobile",
               SamlToken = token,
               Persona = "login"
            };

            return Login(uri, jsonInput, out refreshToken);
            #endregion
         };

      /// <summary>
      /// Kerberos ticket login. It takes hostUri, token and refresh token output as input. 
      /// If login successfully, ErrorCode will equal 200.
      /// </summary>
      internal static Func_T1_T2_T3out<string, string, string, int> KerberosLogin { get; set; } =
         (string hostUri, string token, out string refreshToken) => {
            #region login using kerberos ticket - token
            // Mirrors SamlLogin but posts to session/kerberos-login with the ticket in
            // kerberos_token.
            var uri = string.Format("{0}/api/v1/{1}", hostUri.TrimEnd('/'), "session/kerberos-login");
            var jsonInput = new JsonKerberosLoginInput {
               ApplicationName = "Web Mobile",
               KerberosToken = token,
               Persona = "login"
            };

            return Login(uri, jsonInput, out refreshToken);
            #endregion
         };

      /// <summary>
      /// call API method - Prelogin.
      /// </summary>
      internal static Func_T1_T2out<string, JsonApiOutput, int> PreLoginApi { get; set; } =
         (string hostUri, out JsonApiOutput jsonOutput) => {
            // A cached body for this host skips the network entirely, as long as it parses.
            var cachedResponse = ResponseCache.GetCachedPreLoginApiResponse(hostUri);
            if (!string.IsNullOrEmpty(cachedResponse)) {
               try {
                  // A null parse result falls through to a fresh server call instead of returning
                  // 200 with no data.
                  jsonOutput = WRestJsonConvert.FromJsonString<JsonApiOutput>(cachedResponse);
                  if (jsonOutput != null) {
                     return 200;
                  }
               } catch (Exception ex) {
                  // A cached body that throws on parsing is logged and ignored, so the server is
                  // asked again. The bad entry is not removed here; it is replaced only if the new
                  // reply is cached over it.
                  Logger.Debug("invalid Json response in response cache, ignored. Error: " + ex.Message);
               }
            }

            string jsonResponse;
            // Passing a null token makes Api call the api endpoint anonymously and without the
            // features query.
            var errorCode = Api(hostUri, null, out jsonOutput, out jsonResponse);
            // Only a non-empty body from a 200 reply is cached. A later call then finds that body
            // in the cache. If it parses to a non-null object, it is returned as a 200 result. If
            // it does not parse, the call falls through to the server again.
            if (errorCode == 200 && !string.IsNullOrEmpty(jsonResponse)) {
               ResponseCache.AddPreLoginApiResponse(hostUri, jsonResponse);
            }

            return errorCode;
         };

      /// <summary>
      /// call API method - PostLogin.
      /// </summary>
      internal static Func_T1_T2_T3out_T4out<string, string, JsonApiOutput, string, int> PostLoginApi { get; set; } = Api;

      /// <summary>
      /// Oauth delegate:
      /// If authen successfully, ErrorCode will equal 200.
      /// 
      /// hostUri: the customer endpoint of weldaVo Work server.
      /// oauth: the IWOauth2 object (mobile_spec) that is used to call REST API method "auth/oauth2/token".
      /// </summary>
      internal static Func_T1_T2_T3out_T4out<string, IWOauth2, string, string, int> OauthLogin { get; set; } =
         (string hostUri, IWOauth2 oauth, out string refreshToken, out string accessToken) => {
            // Both outputs start empty so every return path, including exceptions, leaves them
            // defined. _lastError is not reset here.
            refreshToken = string.Empty;
            accessToken = string.Empty;

            // The token endpoint takes a form-encoded POST rather than JSON. Like the logins, it
            // needs no existing auth token.
            var request = new WHttpFormPostRequest {
               AuthTokenRequired = false
            };

            int errorCode;
            try {
               var uri = string.Format("{0}/{1}", hostUri.TrimEnd('/'), "auth/oauth2/token");
               // The IWOauth2 object builds the whole form body, so grant type, client id and
               // scope are its concern, not this delegate's.
               var requestBody = oauth.GetRefreshTokenRequestBody();
               var jsonResponse = string.Empty;
               request.Execute(uri, requestBody, ref jsonResponse);

               if ((errorCode = request.LastReturnCode) == 200) {
                  var jsonOutput = WRestJsonConvert.FromJsonString<JsonOauthRefreshTokenOutput>(jsonResponse);
                  refreshToken = jsonOutput.RefreshToken;
                  accessToken = jsonOutput.AccessToken;

                  // A 200 reply counts as success only if both tokens are present. Otherwise the
                  // code becomes 1, both outputs are blanked, and the body is kept as the error
                  // text.
                  if (string.IsNullOrEmpty(refreshToken) || string.IsNullOrEmpty(accessToken)) {
                     errorCode = 1;  // well, don't have a designated code for unknown error yet
                     refreshToken = string.Empty;
                     accessToken = string.Empty;

                     _lastError = jsonResponse;
                  }
               } else {
                  _lastError = jsonResponse;
               }

            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// Application Oauth Login delegate:
      /// If login successfully, ErrorCode will equal 200.
      /// To call this method, you need to get a refresh token first (see OAuth2 spec for details). 
      /// </summary>
      internal static Func_T1_T2_T3_T4_T5out<string, string, string, string, JsonOauthAccessTokenOutput, int> ApplicationOauthLogin { get; set; } =
         (string hostUri, string clientID, string extensionID, string refreshToken, out JsonOauthAccessTokenOutput jsonOutput) => {
            // Same shape as ApplicationLogin: the simulation check comes first, then a single
            // request. The error text is cleared so a success leaves it empty.
            int errorCode = 0;
            jsonOutput = null;
            _lastError = string.Empty;

            if (WLoginOptions.SimulateLoginFailure) {
               if ((new LoginFailureSimulation()).SimulateTokenRevoked(hostUri, ref errorCode, ref _lastError)) {
                  return errorCode;
               }
            }

            var request = new WHttpFormPostRequest {
               AuthTokenRequired = false,
            };

            try {
#pragma warning disable
               var uri = string.Format("{0}/{1}", hostUri.TrimEnd('/'), "auth/oauth2/token");

               // Builds a refresh_token grant. For example, refreshToken "a b" and clientID "c"
               // give "grant_type=refresh_token&refresh_token=a%20b&scope=user&client_id=c".
               var bodyBuilder = new StringBuilder();
               bodyBuilder.Append("grant_type=refresh_token");
               // EscapeDataString percent-encodes reserved characters, so token characters such as
               // '&' or '=' cannot split the form body. It throws on a null token, and that
               // exception is caught below and reported as code 1 when no status exists.
               bodyBuilder.AppendFormat("&refresh_token={0}", System.Uri.EscapeDataString(refreshToken));
               bodyBuilder.AppendFormat("&scope={0}", "user");
               bodyBuilder.AppendFormat("&client_id={0}", System.Uri.EscapeDataString(clientID));

               // extension_id is sent only when an id is given. Null or empty leaves it out of the
               // body.
               if (!string.IsNullOrEmpty(extensionID)) {
                  bodyBuilder.AppendFormat("&extension_id={0}", System.Uri.EscapeDataString(extensionID));
               }

               string responseString = string.Empty;
               request.Execute(uri, bodyBuilder.ToString(), ref responseString);
               if ((errorCode = request.LastReturnCode) == 200) {
                  jsonOutput = WRestJsonConvert.FromJsonString<JsonOauthAccessTokenOutput>(responseString);
               } else {
                  _lastError = responseString;
               }
            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// Application Logout delegate.
      /// </summary>
      internal static Func<string, string, int> ApplicationLogout { get; set; } =
         (string hostUri, string appToken) => {
            int errorCode;

            // Logout authenticates with the session token being ended and sends no body.
            var request = new WHttpGetRequest {
               AuthToken = appToken
            };
            // Host is taken from hostUri to set the request domain. This line is outside the try,
            // so a hostUri that Uri cannot parse throws to the caller instead of returning a code.
            request.Domain = new Uri(hostUri).Host;

            try {
               var uri = string.Format("{0}/api/v1/{1}", hostUri.TrimEnd('/'), "session/logout");
               var jsonResponse = string.Empty;

#pragma warning disable CS0168, CS0219
               request.Execute(uri, ref jsonResponse);
#pragma warning restore CS0168, CS0219

               // Only failures touch _lastError. A successful logout leaves any earlier error text
               // in place.
               if ((errorCode = request.LastReturnCode) != 200) {
                  _lastError = jsonResponse;
               }
            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// Application Oauth Logout delegate.
      /// </summary>
      internal static Func<string, string, int> ApplicationOauthLogout { get; set; } =
         (string hostUri, string appToken) => {
            int errorCode;

            // OAuth logout posts to the revoke endpoint. The token is sent both as the request's
            // AuthToken and in the form body.
            var request = new WHttpFormPostRequest {
               AuthToken = appToken
            };
            request.Domain = new Uri(hostUri).Host;

            try {
               var uri = string.Format("{0}/{1}", hostUri.TrimEnd('/'), "auth/oauth2/revoke-token");
               // For example, appToken "t+1" gives the body "access_token=t%2B1".
               var bodyBuilder = string.Format("access_token={0}", System.Uri.EscapeDataString(appToken));
               var jsonResponse = string.Empty;

#pragma warning disable CS0168, CS0219
               request.Execute(uri, bodyBuilder, ref jsonResponse);
#pragma warning restore CS0168, CS0219

               if ((errorCode = request.LastReturnCode) != 200) {
                  _lastError = jsonResponse;
               }
            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// system config delegate.
      /// </summary>
      internal static Func_T1_T2_T3out<string, string, JsonSysConfigOutput, int> SystemConfig { get; set; } =
         (string customerEndpoint, string authToken, out JsonSysConfigOutput jsonOutput) => {
            // The output stays null on every path except a 200 reply that parses.
            jsonOutput = null;

            var request = new WHttpGetRequest {
               AuthToken = authToken
            };
            // As in the logout delegates, host parsing happens before the try, so a malformed
            // endpoint throws out of the delegate.
            request.Domain = new Uri(customerEndpoint).Host;

            int errorCode;
            try {
               // system/config is appended directly to customerEndpoint, with no /api/v1 prefix.
               var uri = string.Format("{0}/{1}", customerEndpoint.TrimEnd('/'), "system/config");
               var jsonResponse = string.Empty;

               request.Execute(uri, ref jsonResponse);

               if ((errorCode = request.LastReturnCode) == 200) {
                  // The single field Version is read from the data object, under the key "Version"
                  // with a capital V.
                  jsonOutput = WRestJsonConvert.FromJsonString<JsonSysConfigOutput>(jsonResponse);
               } else {
                  _lastError = jsonResponse;
               }
            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// WAuthUserAccess.UserMe delegate: 
      /// If get user info successfully, ErrorCode will equal 200.
      /// </summary>
      public static Func_T1_T2_T3out_T4out<string, string, JsonUserMeData, string, int> UserMe { get; set; } =
         (string restUrl, string authToken, out JsonUserMeData jsonOutput, out string jsonResponse) => {
            // The raw body is returned alongside the parsed object, so callers can read it even
            // when the status is not 200. In that case it is the same text stored as the error.
            jsonOutput = null;
            jsonResponse = "";

            var request = new WHttpGetRequest {
               AuthToken = authToken
            };
            request.Domain = new Uri(restUrl).Host;

            int errorCode;
            try {
               var uri = string.Format("{0}/{1}", restUrl.TrimEnd('/'), "users/me");

#pragma warning disable
               request.Execute(uri, ref jsonResponse);

               if ((errorCode = request.LastReturnCode) == 200) {
                  jsonOutput = WRestJsonConvert.FromJsonString<JsonUserMeData>(jsonResponse);
               } else {
                  _lastError = jsonResponse;
               }
            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };

      /// <summary>
      /// WAuthUserAccess.UserById delegate: 
      /// If get user info successfully, ErrorCode will equal 200.
      /// </summary>
      public static Func_T1_T2_T3_T4out_T5out<string, string, string, JsonUserData, string, int> UserById { get; set; } =
         (string restUrl, string userId, string authToken, out JsonUserData jsonOutput, out string jsonResponse) => {
            jsonOutput = null;
            jsonResponse = "";

            var request = new WHttpGetRequest {
               AuthToken = authToken
            };
            request.Domain = new Uri(restUrl).Host;

            int errorCode;
            try {
               var uri = string.Format("{0}/{1}/{2}", restUrl.TrimEnd('/'), "users", userId);

#pragma warning disable
               request.Execute(uri, ref jsonResponse);

               if ((errorCode = request.LastReturnCode) == 200) {
                  // Parses into JsonUserData, whose data object differs from the users/me shape
                  // (it has database and login, but no share_jwt).
                  jsonOutput = WRestJsonConvert.FromJsonString<JsonUserData>(jsonResponse);
               } else {
                  _lastError = jsonResponse;
               }
            } catch (Exception ex) {
               Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

               _lastError = ex.Message;
               if ((errorCode = request.LastReturnCode) == 0) {
                  errorCode = 1;
               }
            }

            return errorCode;
         };
      #endregion

      /// <summary>
      /// Settable so the cache instance can be swapped. PreLoginApi is the only code here that
      /// reads or writes it.
      /// </summary>
      internal static WRestCache ResponseCache { get; set; } = new WRestCache();

      #region private helper functions

      /// <summary>
      /// Shared PUT login used by the network, virtual, SAML and Kerberos delegates. T is any
      /// data-contract input class serialized as the JSON body.
      /// </summary>
      static int Login<T>(string uri, T jsonInput, out string refreshToken)
         where T : class {

         refreshToken = string.Empty;
         _lastError = string.Empty;

         var request = new WHttpPutRequest {
            AuthTokenRequired = false,
         };

         int errorCode;
         try {
            Logger.LogMessage(uri);

            var requestBody = WRestJsonConvert.ToJsonString(jsonInput);
            var jsonResponse = string.Empty;
#pragma warning disable CS0168, CS0219
            request.Execute(uri, requestBody, ref jsonResponse);
#pragma warning restore CS0168, CS0219

            if ((errorCode = request.LastReturnCode) == 200) {
               // The refresh token is read from the request object's AuthToken after Execute, not
               // from the response body. A 200 reply therefore yields whatever token Execute left
               // on the request.
               refreshToken = request.AuthToken;
            } else {
               // On failure refreshToken stays empty, as set at the top.
               _lastError = jsonResponse;
            }
         } catch (Exception ex) {
            Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

            _lastError = ex.Message;
            if ((errorCode = request.LastReturnCode) == 0) {
               errorCode = 1;
            }
         }

         return errorCode;
      }

      /// <summary>
      /// GET on the api endpoint. Without a token it is the anonymous pre-login call; with a token
      /// it is the post-login call, which also asks for the feature flags.
      /// </summary>
      static int Api(string hostUri, string authToken, out JsonApiOutput jsonOutput, out string jsonResponse) {
         jsonOutput = null;
         jsonResponse = "";

         int errorCode;
         var request = new WHttpGetRequest();

         var featuresParam = string.Empty;
         // Null and empty tokens are treated alike: no token is attached and no domain is set.
         if (string.IsNullOrEmpty(authToken)) {
            Logger.Debug(string.Format("call {0} without auth token", "api"));

            request.AuthTokenRequired = false;
         } else {
            request.AuthToken = authToken;
            // The domain is needed only when a token is sent. Host parsing happens outside the
            // try, so a malformed hostUri throws to the caller in this branch.
            request.Domain = new Uri(hostUri).Host;

            // we only request features when we call PostLogin
            featuresParam = "?features=true";
         }

         try {
            var uri = string.Format("{0}/{1}{2}", hostUri.TrimEnd('/'), "api", featuresParam);

            request.Execute(uri, ref jsonResponse);

            if ((errorCode = request.LastReturnCode) == 200) {
               jsonOutput = WRestJsonConvert.FromJsonString<JsonApiOutput>(jsonResponse);
            } else {
               _lastError = jsonResponse;
            }
         } catch (Exception ex) {
            Logger.LogMessage(string.Format("error code: {0}, message: {1}", request.LastReturnCode, ex.Message));

            _lastError = ex.Message;
            if ((errorCode = request.LastReturnCode) == 0) {
               errorCode = 1;
            }
         }

         return errorCode;
      }
      #endregion

      #region json input/output definition
      /// <summary>
      /// Body sent by ApplicationLogin: the refresh token goes out as login_token.
      /// </summary>
      [DataContract]
      internal class JsonAppLoginInput {
         [DataMember(Name = "application_name")]
         public string ApplicationName { get; set; }

         [DataMember(Name = "login_token")]
         public string LoginToken { get; set; }

         [DataMember(Name = "persona")]
         public string Persona { get; set; }
      }

      /// <summary>
      /// Result of ApplicationLogin. The session token is read from a member named X-Auth-Token in
      /// the JSON body, and max_age is an int.
      /// </summary>
      [DataContract]
      internal class JsonAppLoginOutput {
         [DataMember(Name = "X-Auth-Token")]
         public string AuthToken { get; protected set; }

         [DataMember(Name = "customer_id")]
         public string CustomerId { get; protected set; }

         [DataMember(Name = "max_age")]
         public int MaxAge { get; protected set; }
      }

      /// <summary>
      /// Body shared by NetworkLogin and VirtualLogin. The password is sent in plain JSON fields,
      /// so transport protection depends on the hostUri scheme.
      /// </summary>
      [DataContract]
      internal class JsonExplicitLoginInput {
         [DataMember(Name = "application_name")]
         public string ApplicationName { get; set; }

         [DataMember(Name = "user_id")]
         public string UserId { get; set; }

         [DataMember(Name = "password")]
         public string Password { get; set; }

         [DataMember(Name = "persona")]
         public string Persona { get; set; }
      }

      [DataContract]
      internal class JsonSamlLoginInput {
         [DataMember(Name = "application_name")]
         public string ApplicationName { get; set; }

         [DataMember(Name = "saml_token")]
         public string SamlToken { get; set; }

         [DataMember(Name = "persona")]
         public string Persona { get; set; }
      }

      [DataContract]
      internal class JsonKerberosLoginInput {
         [DataMember(Name = "application_name")]
         public string ApplicationName { get; set; }

         [DataMember(Name = "kerberos_token")]
         public string KerberosToken { get; set; }

         [DataMember(Name = "persona")]
         public string Persona { get; set; }
      }

      /// <summary>
      /// Reply of the api endpoint, used for both pre-login and post-login calls. All content sits
      /// under data.
      /// </summary>
      [DataContract]
      internal class JsonApiOutput {
         [DataMember(Name = "data")]
         public JsonApiData Data { get; protected set; }
      }

      /// <summary>
      /// Features is filled only by the post-login call, because only that call adds features=true.
      /// After pre-login expect it to be absent.
      /// </summary>
      [DataContract]
      internal class JsonApiData {
         [DataMember(Name = "versions")]
         public JsonApiVersion[] Versions { get; protected set; }

         [DataMember(Name = "auth_status")]
         public string AuthStatus { get; protected set; }

         [DataMember(Name = "dms_version")]
         public string ServerVersion { get; protected set; }

         [DataMember(Name = "user")]
         public JsonApiUser User { get; protected set; }

         [DataMember(Name = "work")]
         public JsonApiWork Work { get; protected set; }

         [DataMember(Name = "capabilities")]
         public string[] Capabilities { get; protected set; }

         /// <summary>
         /// Feature flags as a name-to-boolean map.
         /// </summary>
         [DataMember(Name = "features")]
         public JsonApiFeatures Features { get; protected set; }
      }

      [DataContract]
      internal class JsonApiUser {
         [DataMember(Name = "id")]
         public string Id { get; protected set; }

         [DataMember(Name = "customer_id")]
         public string CustomerId { get; protected set; }

         [DataMember(Name = "email")]
         public string Email { get; protected set; }
      }

      [DataContract]
      internal class JsonApiWork {
         [DataMember(Name = "preferred_library")]
         public string PreferredLibrary { get; protected set; }

         [DataMember(Name = "libraries")]
         public JsonApiLibrary[] Libraries { get; protected set; }
      }

      [DataContract]
      internal class JsonApiLibrary {
         [DataMember(Name = "alias")]
         public string Alias { get; protected set; }

         [DataMember(Name = "region")]
         public string Region { get; protected set; }

         [DataMember(Name = "type")]
         public string Type { get; protected set; }
      }

      /// <summary>
      /// CollectionDataContract lets the JSON object map straight onto the dictionary, one entry
      /// per flag name.
      /// </summary>
      [CollectionDataContract]
      public class JsonApiFeatures : Dictionary<string, bool> { }

      [DataContract]
      internal class JsonApiVersion {
         [DataMember(Name = "name")]
         public string Name { get; protected set; }

         [DataMember(Name = "url")]
         public string Url { get; protected set; }

         [DataMember(Name = "version")]
         public string Version { get; protected set; }
      }

      /// <summary>
      /// Result of OauthLogin. Both tokens must be non-empty for the call to count as success.
      /// </summary>
      [DataContract]
      internal class JsonOauthRefreshTokenOutput {
         [DataMember(Name = "refresh_token")]
         public string RefreshToken { get; protected set; }

         [DataMember(Name = "access_token")]
         public string AccessToken { get; protected set; }
      }

      /// <summary>
      /// Result of ApplicationOauthLogin. Unlike OauthLogin, a 200 reply is accepted without
      /// checking that the tokens are present.
      /// </summary>
      [DataContract]
      internal class JsonOauthAccessTokenOutput {
         [DataMember(Name = "access_token")]
         public string AccessToken { get; protected set; }

         [DataMember(Name = "expires_in")]
         public int ExpiresIn { get; protected set; }

         [DataMember(Name = "refresh_token")]
         public string RefreshToken { get; protected set; }
      }

      /// <summary>
      /// Result of SystemConfig, wrapping the data object.
      /// </summary>
      [DataContract]
      internal class JsonSysConfigOutput {
         [DataMember(Name = "data")]
         public JsonSysConfigData Data { get; protected set; }
      }

      [DataContract]
      internal class JsonSysConfigData {
         [DataMember(Name = "Version")]
         public string Version { get; protected set; }
      }

      /// <summary>
      /// Result of UserMe. The user record sits under data.
      /// </summary>
      [DataContract]
      internal class JsonUserMeData {
         [DataMember(Name = "data")]
         public JsonUserMe Data { get; protected set; }
      }

      [DataContract]
      internal class JsonUserMe {
         [DataMember(Name = "distinguished_name")]
         public string DistinguishedName { get; protected set; }

         [DataMember(Name = "email")]
         public string Email { get; protected set; }

         [DataMember(Name = "full_name")]
         public string FullName { get; protected set; }

         [DataMember(Name = "id")]
         public string Id { get; protected set; }

         [DataMember(Name = "is_external")]
         public bool IsExternal { get; protected set; }

         [DataMember(Name = "location")]
         public string Location { get; protected set; }

         [DataMember(Name = "phone")]
         public string Phone { get; protected set; }

         [DataMember(Name = "preferred_database")]
         public string PreferredDatabase { get; protected set; }

         [DataMember(Name = "sync_id")]
         public string SyncId { get; protected set; }

         [DataMember(Name = "user_domain")]
         public string UserDomain { get; protected set; }

         [DataMember(Name = "user_id")]
         public string UserId { get; protected set; }

         [DataMember(Name = "user_nos")]
         public int UserNos { get; protected set; }

         [DataMember(Name = "share_jwt")]
         public string ShareJwt { get; protected set; }
      }

      /// <summary>
      /// Result of UserById. The user record sits under data and uses the public JsonUser type.
      /// </summary>
      [DataContract]
      internal class JsonUserData {
         [DataMember(Name = "data")]
         public JsonUser Data { get; protected set; }
      }

      [DataContract]
      public class JsonUser {
         [DataMember(Name = "database")]
         public string Database { get; protected set; }

         [DataMember(Name = "distinguished_name")]
         public string DistinguishedName { get; protected set; }

         [DataMember(Name = "email")]
         public string Email { get; protected set; }

         [DataMember(Name = "full_name")]
         public string FullName { get; protected set; }

         [DataMember(Name = "id")]
         public string Id { get; protected set; }

         [DataMember(Name = "is_external")]
         public bool IsExternal { get; protected set; }

         [DataMember(Name = "login")]
         public bool Login { get; protected set; }

         [DataMember(Name = "preferred_database")]
         public string PreferredDatabase { get; protected set; }

         [DataMember(Name = "sync_id")]
         public string SyncId { get; protected set; }

         [DataMember(Name = "user_domain")]
         public string UserDomain { get; protected set; }

         [DataMember(Name = "user_nos")]
         public int UserNos { get; protected set; }

         [DataMember(Name = "location")]
         public string Location { get; protected set; }

         [DataMember(Name = "phone")]
         public string Phone { get; protected set; }

         [DataMember(Name = "user_id")]
         public string UserId { get; protected set; }
      }
      #endregion

      #region delegates with out parameters
      /// <summary>
      /// The framework Func types cannot declare out parameters, so these delegates give the login
      /// and API properties their signatures. The name lists each argument in order, and "out"
      /// marks those the callee must assign.
      /// </summary>
      public delegate TResult Func_T1_T2_T3_T4_T5out<in T1, in T2, in T3, in T4, T5, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, out T5 arg5);

      public delegate TResult Func_T1_T2_T3_T4out_T5out<in T1, in T2, in T3, T4, T5, out TResult>(T1 arg1, T2 arg2, T3 arg3, out T4 arg4, out T5 arg5);

      public delegate TResult Func_T1_T2_T3_T4out<in T1, in T2, in T3, T4, out TResult>(T1 arg1, T2 arg2, T3 arg3, out T4 arg4);

      public delegate TResult Func_T1_T2_T3out_T4out<in T1, in T2, T3, T4, out TResult>(T1 arg1, T2 arg2, out T3 arg3, out T4 arg4);

      public delegate TResult Func_T1_T2_T3out<in T1, in T2, T3, out TResult>(T1 arg1, T2 arg2, out T3 arg3);

      /// <summary>
      /// Used by PreLoginApi: host in, parsed reply out, status returned.
      /// </summary>
      public delegate TResult Func_T1_T2out<in T1, T2, out TResult>(T1 arg1, out T2 arg2);
      #endregion
   }
}

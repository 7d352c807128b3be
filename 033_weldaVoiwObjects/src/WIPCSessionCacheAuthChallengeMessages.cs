using System;
using System.Runtime.Serialization;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// A message requesting a copy of the client's authentication cookie.
    /// Sent via the Session Cache Named Pipe.
    /// Processed, but not sent by client.
    /// </summary>
    [DataContract]
    public class WIPCSessionCacheAuthRequest : WIPCMessageBase
    {
        /// <summary>
        /// The process ID of the client.
        /// This is the mechanism used to determine if the client is running and
        /// serves as the first part of the key that identifies the Named Pipe
        /// used to communicate with the client and the User Auth Cookie for the
        /// client.
        /// </summary>
        [DataMember(Name = "client_proc_id", IsRequired = true)]
        public Int64 ClientProcId { get; set; }

        /// <summary>
        /// The URI used to invoke a login to the WorkSite Server.
        /// This serves as the second part of the key that identifies the Named Pipe
        /// used to communicate with the client and the User Auth Cookie for the
        /// client.
        /// </summary>
        [DataMember(Name = "host_uri", IsRequired = true)]
        public string HostUri { get; set; }

        /// <summary>
        /// A string identifying the client.
        /// This serves as the third part of the key that identifies the Named Pipe
        /// used to communicate with the client and the User Auth Cookie for the
        /// client.
        /// </summary>
        [DataMember(Name = "client_id")]
        public string Client { get; set; }

        /// <summary>
        /// A string identifying the extension assembly initiated the transaction.
        /// This serves as the fourth part of the key that identifies the Named Pipe
        /// used to communicate with the client and the User Auth Cookie for the
        /// client.
        /// </summary>
        [DataMember(Name = "extension_id")]
        public string ExtensionID { get; set; }

        /// <summary>
        /// The Named Pipe where the response should be sent.
        /// If not provided, the request will wait for the Auth Cache to respond but no
        /// information will be provided to the caller.  
        /// 
        /// If this is an empty string, the Named Pipe is expected 
        /// to be fully defined by the Named Pipe Portion of the key (see note above).
        /// </summary>
        [DataMember(Name = "response_pipe_name")]
        public string ResponsePipeName { get; set; }

        /// <summary>
        /// Client process ID and host URI are marked IsRequired, so a serialized request that omits
        /// either one fails to deserialize on the receiving side.
        /// </summary>
        public WIPCSessionCacheAuthRequest() : base()
        {
            // Sets the concrete type name so the Session Cache can pick out the auth request among
            // the messages arriving on the same pipe.
            TypeFullName = this.GetType().FullName;
        }
    }

    /// <summary>
    /// A message sending information about client authorization code.
    /// Sent via the Session Cache Named Pipe.
    /// Processed, but not sent by client.
    /// </summary>
    [DataContract]
    public class WIPCSessionCacheAuthResponse : WIPCMessageBase
    {
        /// <summary>
        /// The information to use for the X-Auth-Token, set to a safe string indicating
        /// that the Authorization Code isn't available on authentication request failure (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "auth_token", IsRequired = true)]
        public string AuthToken { get; set; }

        /// <summary>
        /// The URI used to invoke a login to the WorkSite Server
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "host_uri", IsRequired = true)]
        public string HostUri { get; set; }

        /// <summary>
        /// The last error that occurred on the authentication request.
        /// Set to zero (0) if there were no errors (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "last_error_code", IsRequired = true)]
        public Int32 LastErrorCode { get; set; }

        /// <summary>
        /// The last error that occurred on the authentication request.
        /// Set to an empty string if there were no errors (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "last_error", IsRequired = true)]
        public string LastError { get; set; }

        /// <summary>
        /// The informtion to use as the X-Auth-User, set to the empty string if the 
        /// authentication login couldn't be performed (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "user_id", IsRequired = true)]
        public string UserId { get; set; }

        /// <summary>
        /// The user's email address, set to the empty string if the 
        /// authentication login couldn't be performed (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "user_email", IsRequired = true)]
        public string UserEmail { get; set; }

        /// <summary>
        /// The string to use the X-Preferred-Library, set to the empty string if
        /// the preferred library information couldn't be provided or the authentication
        /// login couldn't be performed (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "preferred_library", IsRequired = true)]
        public string PreferredLibrary { get; set; }

        /// <summary>
        /// The base URI of the REST services.
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "rest_base_uri", IsRequired = true)]
        public string RestBaseUri { get; set; }

        /// <summary>
        /// The customer's REST end point, set to the empty string if the customer
        /// information couldn't be provided or the authentication login couldn't
        /// be performed (Session Cache side).
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "customer_rest_end_point", IsRequired = true)]
        public string CustomerRestEndPoint { get; set; }


        /// <summary>
        /// Every member of this response is IsRequired, so the Session Cache has to fill each one,
        /// using an empty string or zero on failure, or the message fails to deserialize.
        /// </summary>
        public WIPCSessionCacheAuthResponse() : base()
        {
            TypeFullName = this.GetType().FullName;
        }
    }

    /// <summary>
    /// A message requesting the status of authentication in progress.
    /// </summary>
    [DataContract]
    public class WIPCSessionCacheAuthPingRequest : WIPCMessageBase
    {
        /// <summary>
        /// The process ID of the client.
        /// This is the mechanism used to determine if the client is running and
        /// serves as the first part of the key that identifies the Named Pipe
        /// used to communicate with the client and the User Auth Cookie for the
        /// client.
        /// </summary>
        [DataMember(Name = "client_proc_id", IsRequired = true)]
        public Int64 ClientProcId { get; set; }

        /// <summary>
        /// The URI used to invoke a login to the WorkSite Server.
        /// This serves as the second part of the key that identifies the Named Pipe
        /// used to communicate with the client and the User Auth Cookie for the
        /// client.
        /// </summary>
        [DataMember(Name = "host_uri", IsRequired = true)]
        public string HostUri { get; set; }

        /// <summary>
        /// The Named Pipe where the response should be sent.
        /// If not provided, the request will wait for the Auth Cache to respond but no
        /// information will be provided to the caller.  
        /// 
        /// If the value is present, the Named Pipe is defined by the Response Pipe Name.
        /// </summary>
        [DataMember(Name = "response_pipe_name")]
        public string ResponsePipeName { get; set; }

        /// <summary>
        /// Keyed only by process ID and host URI; unlike the auth request, it carries no client or
        /// extension ID.
        /// </summary>
        public WIPCSessionCacheAuthPingRequest() : base()
        {
            // The type name tells the Session Cache this is a status query and not a new
            // authentication request.
            TypeFullName = this.GetType().FullName;
        }
    }

    /// <summary>
    /// A message sending information about client authorization code.
    /// Sent via the Session Cache Named Pipe.
    /// Processed, but not sent by client.
    /// </summary>
    [DataContract]
    public class WIPCSessionCacheAuthPingResponse : WIPCMessageBase
    {
        /// <summary>
        /// The URI used to invoke a login to the WorkSite Server.
        /// Value provided by Session Cache.
        /// </summary>
        [DataMember(Name = "host_uri", IsRequired = true)]
        public string HostUri { get; set; }

        /// <summary>
        /// A boolean indicating whether an authentication request is pending or not.
        /// Value is set to true if an authentication request is pending.
        /// Value is set to false if an authentication request is not pending.
        /// </summary>
        [DataMember(Name = "auth_in_progress", IsRequired = true)]
        public bool AuthInProgress { get; set; }

        /// <summary>
        /// AuthInProgress is required, so a serialized response always states the pending state
        /// explicitly rather than leaving it to a default.
        /// </summary>
        public WIPCSessionCacheAuthPingResponse() : base()
        {
            TypeFullName = this.GetType().FullName;
        }
    }
}

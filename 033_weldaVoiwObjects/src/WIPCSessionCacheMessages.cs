using System;
using System.Runtime.Serialization;

namespace weldaVo.iwObjects
{
    /// <summary>
    /// A message requesting the session cache confirm it's presence.
    /// This really only serves to tell the session cache that a process 
    /// needs it to be present in its current state.  It doesn't confirm
    /// that the session was active or not.
    /// </summary>
    [DataContract]
    public class WIPCSessionCachePingRequest : WIPCMessageBase
    {
        /// <summary>
        /// The Named Pipe where the response should be sent.
        /// If not provided, the request will wait for the Session Cache to respond but no
        /// information will be provided to the caller.  
        /// 
        /// If the value is present, the Named Pipe is defined by the Response Pipe Name.
        /// </summary>
        [DataMember(Name = "response_pipe_name")]
        public string ResponsePipeName { get; set; }

        /// <summary>
        /// Constructor, assigns the Type FullName to the message.
        /// </summary>
        public WIPCSessionCachePingRequest() : base()
        {
            // The request carries only an optional reply pipe; its arrival is the whole signal to
            // the Session Cache.
            TypeFullName = GetType().FullName;
        }
    }

    /// <summary>
    /// An empty message in response to the WIPCSessionCachePingRequest
    /// message.  Doesn't provide any additional information.
    /// </summary>
    [DataContract]
    public class WIPCSessionCachePingResponse : WIPCMessageBase
    {
        /// <summary>
        /// Constructor, assigns the Type FullName to the message.
        /// </summary>
        public WIPCSessionCachePingResponse() : base()
        {
            // The reply has no members; its arrival, identified by the type name, is the only
            // information it carries.
            TypeFullName = GetType().FullName;
        }
    }

    /// <summary>
    /// A message requesting the Session Cache remove an authorization
    /// token (invalidate it).
    /// Sent via the Session Cache Named Pipe.
    /// </summary>
    [DataContract]
    public class WIPCSessionCacheLogoutRequest : WIPCMessageBase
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
        /// The authorization token to remove.
        /// If not provided, will remove the token for the process.
        /// </summary>
        [DataMember(Name = "auth_token")]
        public string AuthToken { get; set; }

        /// <summary>
        /// When AuthToken is omitted, the token is chosen from the key parts, so ClientProcId and
        /// HostUri remain required for that case.
        /// </summary>
        public WIPCSessionCacheLogoutRequest() : base()
        {
            TypeFullName = this.GetType().FullName;
        }
    }
}

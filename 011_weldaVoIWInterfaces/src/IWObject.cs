namespace weldaVo.IWInterfaces
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dual interface, so both early-bound and IDispatch COM clients can call it.
    /// </summary>
    [ComVisible(true)]
    //// interface modifiers: dual
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("811B47D4-D7CA-4DB0-8C4B-A4C47B4264EC")]
    public interface IWObject
    {
        /// <summary>
        /// Retrieves the object'sID, which would be the Critera's.ID.
        /// </summary>
        string ObjectID { get; }

        /// <summary>
        /// Retrieves the object's InternalID, which is the Attributes('internal_Id').NRTTagValue.
        /// When replaceAttribute is true, the Attributes('internal_Id').NRTTagValue also has the same value as ObjectID
        /// </summary>
        string InternalID { get; }

        /// <summary>
        /// Retrieves the Object's type i.e. IManFile, IManFolder, IWWorkspace etc.
        /// </summary>
        WSTypes ObjectType { get; }

        /// <summary>
        /// delegate method that returns the WSAccessRights Acess Rights to the object which are defined in WSAccessRights
        /// </summary>
        WSAccessRights EffectiveRights { get; }

        /// <summary>
        /// Gets or sets database name
        /// </summary>
        ////Credit: IPC Interface only
        ////IWObject.Database property IWSearch (document or workspace) inherits this from IWObject.
        string Database { get; set; }

        /// <summary>
        /// Get or set the server.
        /// To override inherited default-value returning logic, you have to set the server property first.
        /// 
        /// This property works similarly to IPC server's IIPCConnector::Server .
        /// 
        /// IIPCConnector::Server property allows the assignment and usage of the default server where there is a global server connection context. This 
        /// reduces the need to create and set the server for many of the SDK classes.
        /// Classes affected by this are: IDocument, IWorkspace, IFolder, ISearch classes.
        /// 
        /// When the server property of an IIPCConnector class (e.g. IDocument, IWorkspace, IFolder, ISearch) is not explicitly set the call to this method 
        /// will return weldaVo's global DefaultServer.
        /// To not use the DefaultServer, set the property to a valid server after an instance is constructed. Use GlobalServer 
        /// for setting default server.
        /// 
        /// Note that IIPCConnector::Server is explicitly not set from any other interface.
        /// The method to connect weldaVo servers will never actually set this property. 
        /// This means after any connect call, this server is likely to remain null. It is highly recommended that you do set the server 
        /// property explicitly when doing connect explicitly.
        /// </summary>
        IWWeldaVoServer Server { get; }

        /// <summary>
        /// Server name as text, which can be set without a server object.
        /// </summary>
        string ServerName { get; set; }

        /// <summary>
        /// Compare whether two objects' ID and Server are the same
        /// </summary>
        /// <param name="wObject">the object to be compared to</param>
        /// <returns>whether the two objects are the same</returns>
        bool HasSameID(IWObject wObject);
    }
}

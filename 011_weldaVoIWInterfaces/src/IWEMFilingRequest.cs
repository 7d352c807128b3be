namespace weldaVo.IWInterfaces
{
    /// <summary>
    /// Filters carries the message-class filters used for emails.
    /// </summary>
    public interface IWEMFilingRequest : IWObject
    {
        WEMOperation Operation { get; set; }
        IWStrings Filters { get; }   // for emails: IdeMsgClass1/2/3, for IOS only: ecm
        IWStrings OtherProperties { get; }  
        IWDocument DocProfile { get; }
        /// <summary>
        /// Creates one object per ID from EMObjectIDs, with properties then set on each object
        /// individually.
        /// </summary>
        IWObject CreateMultiple(IWStrings EMObjectIDs);    // set properties individually to the created objects
        IWEmailFilingProfile EmailFilingProfile { get; }
        void Refresh();
        void Update();
    }
}

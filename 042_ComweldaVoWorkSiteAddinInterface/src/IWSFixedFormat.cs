namespace Com.weldaVo.WorkSiteAddinInterfaces
{
    /// <summary>Implements the WSFixedFormat interface</summary>
    public interface IWSFixedFormat
    {
        /// <summary>
        /// This method is used to callout to weldaVo Work Site integration to
        /// relate and create a History event between the document being published in fixed format
        /// and the native file from which the fixed format document was created.
        /// </summary>
        /// <remarks>This method should only be called from with the integration extender module
        /// that opened the published fixed format document.</remarks>
        bool RelateAndHistory(string strOrigFileName, string strFixedFormatFileName);
    }
}

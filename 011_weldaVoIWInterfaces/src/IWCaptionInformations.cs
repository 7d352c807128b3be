/*
 * Declares COM-visible interfaces for caption entries and an enumerable collection that looks
 * captions up by string id, by IWEnumCaptionID or by index. The fixed Guid attributes set the COM
 * interface ids, so changing them or reordering members breaks existing COM clients.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;

namespace weldaVo.IWInterfaces
{
    [ComVisible(true)]
    [Guid("2B2A0528-BF08-4F3D-A759-DAC32B2550CD")]
    public interface IWCaptionInfo
    {
        string database { get; set; }
        string id { get; set; }
        string label { get; set; }
        Int32 locale { get; set; }
    }

    [ComVisible(true)]
    [Guid("AC3A66CF-9271-4DC3-B997-5692AFCB4204")]
    public interface IWCaptionInfos : IEnumerable
    {
        IWCaptionInfo ItemByID(string id);
        /// <summary>
        /// This overload takes the enum form of an id, so callers holding an IWEnumCaptionID need
        /// no string conversion.
        /// </summary>
        IWCaptionInfo ItemByID(IWEnumCaptionID id);
        IWCaptionInfo Item(Int32 index);
        Int32 Count { get; }
        void AddItem(IWCaptionInfo capInfo);
        /// <summary>
        /// defaultCaption is optional and defaults to null, so a call that leaves it out gets
        /// whatever the implementation returns for a missing id.
        /// </summary>
        string GetLabelByID(string id, string defaultCaption = null);
        string GetLabelByID(IWEnumCaptionID id, string defaultCaption = null);
        void Clear();
    }
}

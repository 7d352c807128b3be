using System.Collections.Generic;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfSaveAllAttachmentsForm : IfiwForm
#else
    public interface IfSaveAllAttachmentsForm : IfiwForm
#endif
    {
        void Initialize(List<string> attachments);
        bool SaveAsDocument { get; }
        List<string> SelectedItems { get; }
        bool UserCancelled { get; }
        bool UseSameDestination { get; }
    }
}

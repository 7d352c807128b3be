using System.Collections.Generic;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfiwLoginForm : IfiwForm
#else
    public interface IfiwLoginForm : IfiwForm
#endif
    {
        string BaseWebAddress { get; set; }

        bool BaseWebAddressVisible { set; }

        string SetLoginErrorInfo { set; }

        IWEnumLoginType LoginType { get; set; }

        List<string> Serverlist { get; set; }

        void HideWarningImage();

        void SetLoginButtonText(string text);

        void SetWebAddressHintText(string text);
    }
}

using System.Windows.Forms;

namespace weldaVo.IWInterfaces
{
#if INTERNAL
    internal interface IfAboutBox:IfiwForm
#else
    public interface IfAboutBox : IfiwForm
#endif
    {
        string DialogTitle { get; set; }

        string VersionToDisplay { get; set; }

        string ConnectionModeToDiplay { get; set; }

        IWWeldaVoServer PreferedServer {get; set;}

        IWContextItems ContextItems {set; }

        string ApplicationName {set; }

        object ApplicationObject {set; }

        string UserInformation { get; set; }

        void Initialize();
    }
}

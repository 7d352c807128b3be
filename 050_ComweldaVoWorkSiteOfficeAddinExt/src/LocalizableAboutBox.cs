namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableAboutBox : System.Windows.Forms.Form
    {
    }
}

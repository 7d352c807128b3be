namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableHyperLinkForm : System.Windows.Forms.Form
    {
    }
}

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableLatestVerForm : System.Windows.Forms.Form
    {
    }
}

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableEditLinksForm : System.Windows.Forms.Form
    {
    }
}

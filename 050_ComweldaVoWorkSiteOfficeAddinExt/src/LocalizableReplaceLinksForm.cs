namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableReplaceLinksForm : System.Windows.Forms.Form
    {
    }
}

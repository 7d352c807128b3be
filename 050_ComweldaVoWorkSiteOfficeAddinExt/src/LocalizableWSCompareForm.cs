namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    public class LocalizableWSCompareForm : System.Windows.Forms.Form
    {
    }
}

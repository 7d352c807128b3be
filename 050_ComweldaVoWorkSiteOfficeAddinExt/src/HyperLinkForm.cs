namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
    using System.Windows.Forms;

    public partial class HyperLinkForm
    {
    }
}

/*
 * Form subclass that adds nothing to its localizable base form.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    public class HyperLinkForm : LocalizableHyperLinkForm
    {
        public HyperLinkForm()
        {
        }
    }
}

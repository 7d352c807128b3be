// The search pane and the group-by row name the tool-strip renderers in this namespace
// (Jaldenex.Worksite.Windows); the classes are part 027's (Lorrono.weldaVo.WorkSite.Windows), joined here.
namespace Jaldenex.Worksite.Windows
{
    public class WSToolStripRender : Lorrono.weldaVo.WorkSite.Windows.WSToolStripRender
    {
        public WSToolStripRender()
        {
        }

        public WSToolStripRender(bool fixBorderIssueOnly) : base(fixBorderIssueOnly)
        {
        }
    }

    public class WSStatusStripRender : Lorrono.weldaVo.WorkSite.Windows.WSStatusStripRender
    {
    }
}

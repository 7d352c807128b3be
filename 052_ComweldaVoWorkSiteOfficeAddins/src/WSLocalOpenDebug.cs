/*
 * Subclass of WSLocalOpen that wraps Enabled and Execute in LogHelper enter and exit traces,
 * recording arguments and results while the base class does the work.
 */
namespace Com.weldaVo.WorkSiteOfficeAddins
{
    using Com.weldaVo.WorkSiteLib;
    public class WSLocalOpenDebug : WSLocalOpen
    {
        public WSLocalOpenDebug()
        {
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }

        public override bool Enabled
        {
            get
            {
                LogHelper.TraceEnter();
                bool enabled = base.Enabled;
                LogHelper.TraceExit(string.Format("return: {0}", enabled));
                return enabled;
            }
        }

        public override bool Execute(ref bool Canceled)
        {
            LogHelper.TraceEnter(string.Format("ref Canceled: {0}", Canceled));
            // Canceled is traced both before and after the call because the base method receives
            // it by reference.
            bool flag = base.Execute(ref Canceled);
            LogHelper.TraceExit(string.Format("return: {0}, ref Canceled: {1}", flag, Canceled));
            return flag;
        }
    }
}

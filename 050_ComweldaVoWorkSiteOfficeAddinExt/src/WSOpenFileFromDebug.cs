/*
 * Debug wrapper around WSOpenFileFrom that traces the entry and exit of construction and of
 * Execute, logs Cancel before and after the base Execute, and passes its result through unchanged.
 */
using Com.weldaVo.WorkSiteAddinInterfaces;
using Com.weldaVo.WorkSiteLib;

namespace Com.weldaVo.WorkSiteOfficeAddinExt
{
	public class WSOpenFileFromDebug:WSOpenFileFrom
	{
		public WSOpenFileFromDebug():base()
		{
            LogHelper.TraceEnter();
            LogHelper.TraceExit();
        }
        
        public override bool Execute(ref bool Cancel)
        {
            LogHelper.TraceEnter(string.Format("Cancel: {0}", Cancel));
            var ret = base.Execute(ref Cancel);
            LogHelper.TraceExit(string.Format("Cancel: {0}", Cancel));
            return ret;
        }
	}
}

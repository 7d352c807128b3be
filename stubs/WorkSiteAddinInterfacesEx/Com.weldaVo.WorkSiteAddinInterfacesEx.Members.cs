// Stand-in declarations of the Office add-in extensibility type library (WorkSiteAddinInterfacesEx) that the interop part 030 lacks: generated from 030's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.weldaVo.WorkSiteAddinInterfacesEx
{
    partial class __brameZaensibility2_EventProvider
    {
        /// <summary>Unadvises every sink still connected and lets the connection point go.</summary>
        public void Finalize()
        {
            bool taken = false;
            try
            {
                System.Threading.Monitor.Enter(this, ref taken);
                if (m_ConnectionPoint != null)
                {
                    if (m_aEventSinkHelpers != null)
                    {
                        foreach (object sink in m_aEventSinkHelpers)
                            m_ConnectionPoint.Unadvise((int)sink.GetType().GetField("m_dwCookie").GetValue(sink));
                        m_aEventSinkHelpers.Clear();
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                    m_ConnectionPoint = null;
                }
            }
            catch (System.Exception)
            {
            }
            finally
            {
                if (taken)
                    System.Threading.Monitor.Exit(this);
            }
        }
    }
}

// Stand-in declarations of the sign-in type library (iwSingleton) that the interop part 014 lacks: generated from 014's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.weldaVo.iwSingleton
{
    partial class _IADFSAuthEvents_EventProvider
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

// Stand-in declarations of the DMS client's command and dialog type libraries (iManExt and related) that the interop part 016 lacks: generated from 016's own classes.
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Com.Jaldenex.Worksite.iIntegrationDlg
{
    partial class _IOrganizeFavoritesDlgEvents_EventProvider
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

    partial class _ISaveEmailDlgEvents_EventProvider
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

    partial class _IImportLinksDlgEvents_EventProvider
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

    partial class _IDocOpenDlgEvents_EventProvider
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

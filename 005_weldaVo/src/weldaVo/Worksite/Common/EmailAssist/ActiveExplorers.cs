/*
 * Tracks the Outlook explorer windows the add-in has wrapped, keyed in a SortedList by each
 * wrapper's ID. The first explorer passed to Add is not wrapped at once. Add stores it and starts
 * a 2-second Windows Forms timer whose tick waits until Connect reports OnConnection complete and
 * no Initialize is running. The tick then disposes the timer and wraps that explorer. Later
 * explorers are wrapped straight away by Add. Initialize builds an ExplorerWrapper, subscribes to
 * its Closed event and records its ID both here and in Connect.HASHCODES, and the Closed handler
 * removes it from both.
 */
using System;
using System.Collections;
using weldaVo.Worksite.Common.EmailAssist;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt2;
using Com.Jaldenex.WorkSite.weldaVo;
using System.Threading;
using Microsoft.Win32;

namespace weldaVo.Worksite.Common.EmailAssist
{
    public class ActiveExplorers
    {
        /// <summary>
        /// Serializes Initialize, which is reached both from Add and from the timer tick.
        /// </summary>
        private object m_oInitializeLock = new object();
       /// <summary>
        /// This function initializes the ExplorersService class
       /// </summary>
        internal ActiveExplorers(Debug log)
        {
            Log = log;

            try
            {
                // 25 is only the initial capacity; SortedList grows past it.
                listActiveExplorers = new SortedList(25);

                // The major version is the text before the first dot, so "16.0" gives 16. A
                // version without a dot makes Substring throw, which is logged; the version then
                // stays 0 while the list already exists.
                string sVersion = RegistryHandler.OutlookVersion;
                m_nOutlookVersion = int.Parse(sVersion.Substring(0, sVersion.IndexOf('.')));

            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: ActiveExplorers -" + ex.Message + "-" + ex.StackTrace, "ActiveExplorers()");
            }
        }

        /// <summary>
        /// This function closes the ExplorersService class
        /// </summary>
        ~ActiveExplorers()
        {
            try
            {
                // Runs on the finalizer thread; any error is only logged through Log.
                listActiveExplorers.Clear();
                listActiveExplorers = null;
                return;
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: ActiveExplorers -" + ex.Message + "-" + ex.StackTrace, "~ActiveExplorers()");
                return;
            }
        }

        /// <summary>
        /// The wrapper that Initialize created most recently, unless a caller replaced it through
        /// the setter. It is not cleared when that explorer closes.
        /// </summary>
        public ExplorerWrapper CurrentExplorerWrapper
        {
            get
            {
                return newExplorer;
            }
            set
            {
                newExplorer = value;
            }
        }

        /// <summary>
        /// This function gets an explorer wrapper by ID.
        /// Returns null if no explorers open with our AddIn loaded, but does not return null if the Toolbar explorer is open.
        /// </summary>
        public ExplorerWrapper getExplorer(int ID)
        {          
            // Looks up by key, the wrapper ID. SortedList's indexer returns null for a missing
            // key, so the result is then a null wrapper.
            return (ExplorerWrapper)listActiveExplorers[ID];
        }
        /// <summary>
        /// Fetches by position in key order rather than by ID. An index past the end returns null.
        /// A negative one throws inside the try, is logged and also returns null.
        /// </summary>
        public ExplorerWrapper getExplorerEx(int nIndex)
        {
            try
            {
                if (nIndex < listActiveExplorers.Count)
                {
                    return (ExplorerWrapper)listActiveExplorers.GetByIndex(nIndex);
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: " + ex.Message + ex.StackTrace, "ActiveExplorers::getExplorerEx");
            }

            return null;
        }

        /// <summary>
        /// This function returns the number of explorers that are open with our copy of the AddIn loaded.
        /// If the Toolbar is open this will not count it.
        /// </summary>
        public int Count
        {
            get
            {
                return listActiveExplorers.Count;
            }
        }

        /// <summary>
        /// Only sets m_bRefreshDMS on each wrapper; nothing is refreshed in this method.
        /// </summary>
        public void RefreshDMS()
        {
            try
            {
                for (int i = 0; i < listActiveExplorers.Count; i++)
                {
                    ExplorerWrapper explorerWrapper = (ExplorerWrapper)listActiveExplorers.GetByIndex(i);
                    if (explorerWrapper != null)
                    {
                        explorerWrapper.m_bRefreshDMS = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: " + ex.Message + ex.StackTrace, "ActiveExplorers::RefreshDMS");
            }
        }

        #region "Private Variables"
        SortedList listActiveExplorers;
        Debug Log;

        /// <summary>
        /// This function adds an explorer if it does not already exist.
        /// </summary>
        internal void Add(Microsoft.Office.Interop.Outlook.Explorer Explorer, RegistryHandler Registry, Connect oConnect)
        {
            try
            {
                Log.Add(LogType.Trace, "Opened a another instance of Outlook, instances open: " + (listActiveExplorers.Count + 1).ToString(), "ActiveExplorer.Add");
                // m_oExplorer is set only here and never cleared, so only the very first call
                // defers through the timer. The registry and connect objects from that call are
                // used for every later wrapper; later calls' arguments for them are not stored.
                if (m_oExplorer == null)
                {
                    m_oExplorer = Explorer;

                    m_oRegistry = Registry;
                    m_oConnect = oConnect;

                    m_DelayLoadTimer = new System.Windows.Forms.Timer();
                    m_DelayLoadTimer.Tick += new EventHandler(DelayLoadTimer_Tick);
                    // Ticks every 2000 ms on the UI thread until DelayLoadTimer_Tick decides it
                    // may initialize.
                    m_DelayLoadTimer.Interval = 2000;
                    m_DelayLoadTimer.Disposed += new EventHandler(DelayLoadTimer_Disposed);
                    m_DelayLoadTimer.Start();
                }
                else
                {
                    Initialize(Explorer);
                }
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: ActiveExplorers.Add -" + ex.Message + "-" + ex.StackTrace, "ActiveExplorers");
            }
        }

      

        /// <summary>
        /// Wraps an explorer once: when the explorer's hash code is already a key, it only logs.
        /// The duplicate check uses that hash code, while the entry itself is stored under the
        /// wrapper's ID.
        /// </summary>
        private void Initialize(Microsoft.Office.Interop.Outlook.Explorer Explorer)  
        {
            try
            {
                lock (m_oInitializeLock)
                {
                    // The flag lets the timer tick skip a round while an Initialize is running. It
                    // is cleared after the lock is released, also when an exception was caught.
                    m_bInitializeRunning = true;

                    int ID = Explorer.GetHashCode();
                    if (!listActiveExplorers.Contains(ID))
                    {
                        newExplorer = new ExplorerWrapper(Explorer, m_oRegistry, Log, m_oConnect);
                        if (newExplorer != null)
                        {
                            // Task panes are added only when RegistryHandler.IsOIM is false.
                            if (!RegistryHandler.IsOIM)
                            {
                                newExplorer.AddTaskPanes();
                            }
                        }


                        if (newExplorer != null)
                        {
                            newExplorer.Explorer_Closed += new EventHandler(ActiveExplorer_Explorer_Closed);
                            Log.Add(LogType.Trace, "Add to listActiveExplorer - " + newExplorer.ID.ToString(), "ActiveExplorers");
                            listActiveExplorers.Add(newExplorer.ID, (object)newExplorer);
                            m_oConnect.HASHCODES.Add(newExplorer.ID);

                            // Folder and item-add events are hooked whenever the list grows to
                            // exactly one entry. This also happens again after every explorer has
                            // closed and a new one opens.
                            if (listActiveExplorers.Count == 1)
                            {
                                Connect.Instance.HookFolderEvents();
                                m_oConnect.SubscribeItemAddEvent();
                            }
                        }
                    }
                    else
                    {
                        Log.Add(LogType.Trace, "Error: Explorer already exists ", "ActiveExplorers");
                    }

                }

            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "Error: Initialize threw exception: " + ex.Message + ex.StackTrace, "ActiveExplorers");
            }

            m_bInitializeRunning = false;
        }

         
        /// <summary>
        /// This function fires when the Explorer closes so we can update our internal structures.
        /// </summary>
        private void ActiveExplorer_Explorer_Closed(object sender, EventArgs e)
        {
            try
            {
                // Sender must be the ExplorerWrapper that raised Explorer_Closed. Removing the
                // same ID from both collections keeps them in step.
                ExplorerWrapper explorerWrapper = (ExplorerWrapper)sender;
                listActiveExplorers.Remove(explorerWrapper.ID);
                m_oConnect.HASHCODES.Remove(explorerWrapper.ID);
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: ActiveExplorer_Explorer_Closed -" + ex.Message + "-" + ex.StackTrace, "ActiveExplorers");
            }
        }

        #region "NEW CODE"
        private void DelayLoadTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // A tick that fires after the timer field was cleared stops here.
                if (m_DelayLoadTimer == null)
                {
                    return;
                }

                //Ensure that initialization is complete
                if (!Connect.IsOnConnectionComplete)
                {
                    Log.Add(LogType.Trace, "OnConnection is still running, wait...", "ActiveExplorers");
                    return;
                }

                if (m_bInitializeRunning)
                {
                    Log.Add(LogType.Trace, "DelayLoadTimer_Tick: return - Init already running...", "ActiveExplorers");
                    return;
                }

                Log.Add(LogType.Trace, "DelayLoadTimer_Tick: begin", "ActiveExplorers");
                // Tear down the timer first so the deferred load runs at most once. The catch
                // below does the same teardown, so an exception also ends the retries.
                m_DelayLoadTimer.Tick -= new EventHandler(DelayLoadTimer_Tick);
                m_DelayLoadTimer.Stop();
                m_DelayLoadTimer.Dispose();
                m_DelayLoadTimer = null;

                //initialize the task pane (show Sync buttons)
                Initialize(m_oExplorer);
                Log.Add(LogType.Trace, "DelayLoadTimer_Tick: end", "ActiveExplorers");
            }
            catch (Exception ex)
            {
                Log.Add(LogType.Error, "ERROR: DelayLoadTimer_Tick -" + ex.Message + "-" + ex.StackTrace, "ActiveExplorers");
                if (m_DelayLoadTimer != null)
                {
                    m_DelayLoadTimer.Tick -= new EventHandler(DelayLoadTimer_Tick);
                    m_DelayLoadTimer.Stop();
                    m_DelayLoadTimer.Dispose();
                    m_DelayLoadTimer = null;
                }
            }
        }

        private void DelayLoadTimer_Disposed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Exists only between the first Add call and the tick that initializes m_oExplorer.
        /// </summary>
        private System.Windows.Forms.Timer m_DelayLoadTimer;
        /// <summary>
        /// First explorer passed to Add; once set, it also marks that the deferred load has been
        /// scheduled.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Explorer m_oExplorer;

        #endregion

      
        /// <summary>
        /// Taken from the first Add call and passed to every ExplorerWrapper.
        /// </summary>
        private RegistryHandler m_oRegistry;
        private int m_nRetry;
        private Connect m_oConnect;
        private int m_nOutlookVersion;
        private bool m_bInitializeRunning;

        #endregion "Private Variables"

        private ExplorerWrapper newExplorer;
    }
}

/*
 * Tracks one search form and switches between the two search styles. The keeper subscribes to the
 * form's switch, close and refresh events. On a switch request it asks the form whether it may
 * shut down, closes and disposes it, then raises an event so that its owner can open the other
 * search form with the same search text. Closing the form clears the kept reference, which
 * IsFormClosed uses.
 */
using System;
using System.Windows.Forms;

namespace Jaldenex.Worksite.Search
{
    /// <summary>
    /// Event data passed from a form's switch request to the launch events, carrying the search
    /// text and an optional selected workspace.
    /// </summary>
    public class SearchKeeperArgs : EventArgs
    {
        string strSearchText = string.Empty;
        public SearchKeeperArgs(string strText)
        {
            strSearchText = strText;
        }
        public string SearchText
        {
            get
            {
                return this.strSearchText;
            }
        }
        private object selectedWorkspace = null;
        public object SelectedWorkspace
        {
            get
            {
                return this.selectedWorkspace;
            }
            set
            {
                this.selectedWorkspace = value;
            }
        }
    }
    public class SearchFormKeeper
    {
        /// <summary>
        /// SEARCH and MINER_SEARCH_FORM share Miner's value, and EXPRESS_SEARCH_FORM shares
        /// Express's, so there are only two distinct values.
        /// </summary>
        public enum WorkSiteSearchType
        {
            Miner,
            Express,
            SEARCH = Miner,
            MINER_SEARCH_FORM = Miner,
            EXPRESS_SEARCH_FORM = Express
        }

        /// <summary>
        /// Set to null when the form closes, so a null here means the form is gone.
        /// </summary>
        public IKeptForm m_keptForm;

        public SearchFormKeeper(IKeptForm formToKeep_)
        {
            m_keptForm = formToKeep_;
            if (m_keptForm != null)
            {
                m_keptForm.SwitchToOtherSearch += new EventHandler(m_keptForm_SwitchToOtherSearch);
                Form tmpForm = m_keptForm as Form;
                // The kept object must also be a Form; otherwise the constructor throws after the
                // switch handler is already attached.
                if (tmpForm == null) throw new ArgumentNullException("expect to be a Form");
                tmpForm.FormClosed += new FormClosedEventHandler(m_keptForm_FormClosed);
                m_keptForm.RefreshSettings += new EventHandler(m_keptForm_RefreshSettings);
            }
        }

        void m_keptForm_RefreshSettings(object sender, EventArgs e)
        {
            // Exceptions thrown by RefreshSettings subscribers are swallowed so that they do not
            // reach the form's event.
            try
            {
                if (this.RefreshSettings != null)
                {
                    this.RefreshSettings.Invoke(this, e);
                }
            }
            catch { }

        }

        public event EventHandler LaunchMinerSearch;
        public event EventHandler LaunchExpressSearch;
        public event EventHandler RefreshSettings;
        public event EventHandler FormClosingEvent;
        /// <summary>
        /// The reference is cleared before subscribers run, so they see IsFormClosed as true; the
        /// form, not the keeper, is passed as sender.
        /// </summary>
        void m_keptForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_keptForm = null;
            if (FormClosingEvent != null)
            {
                FormClosingEvent.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Switches away from the current style: Express leads to a Miner launch, and Miner leads
        /// to an Express launch. A false CanShutDown cancels the switch with the form left open.
        /// </summary>
        void m_keptForm_SwitchToOtherSearch(object sender_, System.EventArgs e_)
        {
            WorkSiteSearchType wsSearchType = this.m_keptForm.WorkSiteSearchType;
            if (wsSearchType == WorkSiteSearchType.Express)
            {
                if (!this.m_keptForm.CanShutDown()) return;
                
                if (this.m_keptForm != null)
                {
                    // ShutDown closes the form, and FormClosed then clears m_keptForm.
                    Form keptForm = this.m_keptForm as Form;
                    // ShutDown runs only for SearchKeeperArgs, but the form is disposed in either
                    // case.
                    if (e_ is SearchKeeperArgs) this.m_keptForm.ShutDown();
                    keptForm.Dispose();
                }

                // The Miner launch is raised only when the arguments carry search text; with plain
                // EventArgs the form is disposed and nothing new opens.
                SearchKeeperArgs skea = e_ as SearchKeeperArgs;
                if (skea != null)
                {
                    if (this.LaunchMinerSearch != null)
                    {
                        this.LaunchMinerSearch(this, skea);
                    }
                }
            }
            else if (wsSearchType == WorkSiteSearchType.Miner)
            {
                if (!this.m_keptForm.CanShutDown()) return;
                
                if (this.m_keptForm != null)
                {
                    Form keptForm = this.m_keptForm as Form;
                    // Unlike the Express branch, ShutDown also requires an Express-launch
                    // subscriber; the form is still disposed when there is none.
                    if (this.LaunchExpressSearch != null && e_ is SearchKeeperArgs) this.m_keptForm.ShutDown();
                    keptForm.Dispose();
                }

                if (this.LaunchExpressSearch != null)
                {
                    SearchKeeperArgs skea = e_ as SearchKeeperArgs;
                    if (skea != null)
                    {
                        if (this.LaunchExpressSearch != null)
                        {
                            this.LaunchExpressSearch(this, skea);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True when the form has closed or its window handle no longer exists or was never
        /// created.
        /// </summary>
        public bool IsFormClosed
        {
            get
            {
                if (this.m_keptForm == null)
                    return true;
                else
                {
                    if ((this.m_keptForm as Form).IsHandleCreated == false)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Does nothing once the form has closed.
        /// </summary>
        public void BringFormToFront()
        {
            if (this.m_keptForm != null)
            {
                m_keptForm.BringAppToFront();
            }
        }
    }
}

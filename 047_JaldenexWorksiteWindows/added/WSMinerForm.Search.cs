// The rest of WSMinerForm: doSearch, which the search-pane handlers call
// after they have put the search into the contexts. It runs the search on the background worker (DoWork
// reads the contexts); a search asked for while one runs is queued: the running one is cancelled and
// RunWorkerCompleted starts the queued one again (ReSearch).
namespace Jaldenex.Worksite.Windows
{
    public partial class WSMinerForm
    {
        private void doSearch()
        {
            if (this.backgroundWorker.IsBusy)
            {
                _bSearchQueued = true;
                if (!this.backgroundWorker.CancellationPending)
                    this.backgroundWorker.CancelAsync();
                return;
            }

            _bSearchQueued = false;
            this.workSiteDataSet.WSMiner.Clear();
            StartProgressWheel();
            this.backgroundWorker.RunWorkerAsync(_contexts);
        }
    }
}

using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Com.Jaldenex.Worksite.iManExt;
using Jaldenex.Worksite.Windows;
using WSExpressSearch;

namespace WorkSiteExpressSearch.Tests
{
    /// <summary>The express search window opened for the test's session, and its controls.</summary>
    internal sealed class Window : IDisposable
    {
        public readonly QuickSearchMainForm Form;

        public Window(Dms dms)
        {
            ContextItems contexts = new ContextItemsClass();
            contexts.Add("NRTDMS", dms.Session.DMS);
            contexts.Add("SelectedNRTSessions", new object[] { dms.Session });
            Form = WSQuickSearchFactory.GetQuickSearchFactory(contexts).QuickSearcher;
            Form.Show();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public QueryBox QueryBox { get { return Field<QueryBox>(Form, "queryBox"); } }

        public ResultGrid Grid { get { return Field<ResultGrid>(Form, "resultGrid"); } }

        public bool Searching
        {
            get
            {
                Thread search = Field<Thread>(Form, "searchThread");
                return search != null && search.IsAlive;
            }
        }

        /// <summary>Types the query, asks for the search and runs the window's messages until it has finished.</summary>
        public void Search(string query)
        {
            QueryBox.SearchText = query;
            QueryBox.RequestSearch();
            PumpUntil(() => !Searching);
        }

        /// <summary>Runs the window's messages until the step says it is done (or a minute has passed).</summary>
        public static void PumpUntil(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            Form.Close();
        }
    }
}

/*
 * Wraps a WPF Dispatcher so callers can run an Action synchronously on its thread through Invoke.
 * CurrentDispatcher wraps the calling thread's dispatcher, which the framework creates if that
 * thread has none yet.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Threading;

    [ExcludeFromCodeCoverage]
    public class IWorkDispatcher : IfIWorkDispatcher
    {
        Dispatcher Dispatcher { get; set; }

        public IWorkDispatcher(Dispatcher o)
        {
            Dispatcher = o;
        }

        #region IfIWorkDispatcher Members

        public void Invoke(Action callback)
        {
            Dispatcher.Invoke(callback);
        }

        public static Func<IfIWorkDispatcher>
            CurrentDispatcher = () => new IWorkDispatcher(System.Windows.Threading.Dispatcher.CurrentDispatcher);

        #endregion
    }
}

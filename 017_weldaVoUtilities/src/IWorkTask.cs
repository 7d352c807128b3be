/*
 * Runs an Action on the thread pool through Task.Run; callers get no task to await.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Threading.Tasks;

    [ExcludeFromCodeCoverage]
    public class IWorkTask
    {
        public static Action<Action> Run_Async = async f => await Task.Run(f);
    }
}

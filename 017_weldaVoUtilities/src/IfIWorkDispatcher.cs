using System;
using System.CodeDom.Compiler;

namespace weldaVo.Utilities
{
    /// <summary>
    /// This wraps a UI-thread dispatcher so that calls to the UI can be tested.
    /// </summary>
    public interface IfIWorkDispatcher
    {
        /// <summary>
        /// Executes the specified callback synchronously on the thread the dispatcher was created on.
        /// </summary>
        /// <param name="callback">A delegate to a method that takes no arguments.</param>
        void Invoke(Action callback);
    }
}

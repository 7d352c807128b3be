using System;

namespace Com.weldaVo.WorkSiteLib
{
    /// <summary>
    /// Scope around a dialog shown from inside a host process so that it is drawn with the
    /// themed common controls. The themed look needs a Windows activation context; where the
    /// dialogs are drawn by WinForms itself (Mono) there is nothing to switch, and the scope
    /// only marks the block.
    /// </summary>
    public class EnableThemingInScope : IDisposable
    {
        private readonly bool m_enable;

        public EnableThemingInScope(bool enable)
        {
            m_enable = enable;
        }

        public void Dispose()
        {
        }
    }
}

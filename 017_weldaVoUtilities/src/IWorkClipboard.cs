/*
 * Puts text on the Windows Forms clipboard through a static delegate that any code may replace.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    [ExcludeFromCodeCoverage]
    public class IWorkClipboard
    {
        public static Action<string> SetText = text => Clipboard.SetText(text);
    }
}

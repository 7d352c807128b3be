/*
 * Sets the Windows Forms current cursor through a replaceable static delegate; nothing here reads
 * the cursor back.
 */
namespace weldaVo.Utilities
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    [ExcludeFromCodeCoverage]
    public class IWorkCursor
    {
        public static Action<Cursor> Current = cur => System.Windows.Forms.Cursor.Current = cur;
    }
}

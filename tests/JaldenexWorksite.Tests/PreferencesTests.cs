using System.Windows.Forms;
using Jaldenex.Worksite.Windows;
using Xunit;

namespace JaldenexWorksite.Tests
{
    public class PreferencesTests
    {
        // Job: the preferences dialog opens on the logged-in session (as 041's tray menu and the Miner open it) and closes.
        [Fact]
        public void PreferencesDialogOpensAndCloses()
        {
            using (var dms = new Dms())
            using (var dialog = new WSPreferencesForm(dms.Session))
            {
                bool shown = false;
                dialog.Shown += (s, e) => { shown = WSPreferencesForm.bInvoked; dialog.Close(); };

                Assert.Equal(DialogResult.Cancel, dialog.ShowDialog());
                Assert.True(shown);
                Assert.False(WSPreferencesForm.bInvoked);
            }
        }
    }
}

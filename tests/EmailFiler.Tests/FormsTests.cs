using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace EmailFiler.Tests
{
    [Collection("EmailFiler")]
    public class FormsTests
    {
        [Fact]
        public void TheProgressWindowCountsTheFiledMailsInItsCaptionAndBar()
        {
            using (var form = new ProgressBarForm())
            {
                form.ProgressMax = 8;
                form.Progress = 3;

                // An empty caption takes the default filing caption.
                Assert.Equal("File to WorkSite (3 of 8)", form.Text);
                Assert.Equal("File to WorkSite", form.Caption);
            }
        }

        [Fact]
        public void TheErrorDialogReportsSkipOrCancelOnceAsItCloses()
        {
            foreach (var (name, pressed) in new[] { ("btnSkip", DlgButton.dbButtonSkip), ("btnCancel", DlgButton.dbButtonCancel) })
            {
                var reported = new List<DlgButton>();
                using (var form = new AbortRetryForm())
                {
                    form.ButtonClickedEvent += reported.Add;
                    form.ShowAbortRetryForm(null);

                    ((Button)form.Controls[name]).PerformClick();
                }

                // Skip goes on with the next mail; only Cancel stops the batch.
                Assert.Equal(pressed, Assert.Single(reported));
            }
        }
    }
}

using System.Windows.Forms;
using Xunit;

namespace weldaVo.iwObjects.Tests
{
    public class FormTests
    {
        [Fact]
        public void ErrorBoxOpensWithIconAndCollapsedDetails()
        {
            var box = new iwErrorBox();
            box.Shown += (s, e) => box.Close();
            box.ShowForm(null, "The document could not be opened.", "stack trace");

            Assert.NotNull(box.pictureBox1.Image);
            var details = (Button)box.Controls.Find("bttnDetails", true)[0];
            Assert.True(details.Enabled);
            Assert.EndsWith(">>", details.Text);
            Assert.False(box.Controls.Find("panelDetails", true)[0].Visible);
        }

        [Fact]
        public void ConflictFormOpensAndReplaceGivesOk()
        {
            using (var form = new WFrmConflictFile { Title = "Conflict", ReplaceInfo = "Replace" })
            {
                var replace = (ToolStrip)form.Controls.Find("toolStrip1", true)[0];
                form.Shown += (s, e) => replace.Items[0].PerformClick();
                Assert.Equal(DialogResult.OK, form.ShowDialog());
                Assert.Equal("Replace", replace.Items[0].Text);
                Assert.Equal("Skip this file", replace.Items[1].Text);
            }
        }
    }
}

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
    }
}

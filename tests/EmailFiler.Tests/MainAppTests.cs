using System.Threading;
using Xunit;

namespace EmailFiler.Tests
{
    [Collection("EmailFiler")]
    public class MainAppTests
    {
        [Fact]
        public void ASecondInstanceExitsAtOnce()
        {
            Client.Ready();
            // The first instance holds the program's named mutex while it runs.
            using (new Mutex(false, "EmailFiler_ElbeNex"))
            {
                Assert.Equal(0, MainApp.Main());
            }

            string log = Client.Log();
            Assert.Contains("Process is already running", log);
            Assert.DoesNotContain("Begin EmailFiler", log);
        }
    }
}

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
            // The log of this test process (one per process), from here on.
            LogManager.GetInstance();
            int start = Client.Log().Length;
            // The first instance holds the program's named mutex while it runs.
            using (new Mutex(false, "EmailFiler_ElbeNex"))
            {
                try
                {
                    Assert.Equal(0, MainApp.Main());
                }
                finally
                {
                    Client.EmailFilerEnded();
                }
            }

            string log = Client.Log().Substring(start);
            Assert.Contains("Process is already running", log);
            Assert.DoesNotContain("Begin EmailFiler", log);
        }
    }
}

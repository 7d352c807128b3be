using weldaVo.Utilities;
using Xunit;

namespace weldaVo.Utilities.Tests
{
    /// <summary>
    /// The server list keys servers by the host UrlUtil extracts and connects to the URL it
    /// completes, so these rules decide which server a name reaches.
    /// </summary>
    public class UrlUtilTests
    {
        [Fact]
        public void GetRelativeUrl_KeepsOnlyTheLowercaseHost_AndDropsThePortOnRequest()
        {
            Assert.Equal("srv.example.com", UrlUtil.GetRelativeUrl(" https://Srv.Example.com:8443/worksite8/ ", true));
            Assert.Equal("srv.example.com:8443", UrlUtil.GetRelativeUrl("https://Srv.Example.com:8443/worksite8/", false));
            Assert.Equal(string.Empty, UrlUtil.GetRelativeUrl(null, true));
        }

        [Fact]
        public void GetValidAbsoluteUrl_AddsHttpsToABareHost_AndKeepsAnHttpUrl()
        {
            Assert.Equal("https://work.example", UrlUtil.GetValidAbsoluteUrl(" work.example/ "));
            Assert.Equal("http://127.0.0.1:8080", UrlUtil.GetValidAbsoluteUrl("http://127.0.0.1:8080/"));
            Assert.False(UrlUtil.IsValidURL("ftp://127.0.0.1/"));
        }
    }
}

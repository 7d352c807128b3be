using System;
using Microsoft.Win32;
using weldaVo.Utilities;
using Xunit;

namespace weldaVo.Utilities.Tests
{
    /// <summary>
    /// Settings are read back through RegistryHandler; here against Mono's emulated registry.
    /// </summary>
    public class RegistryHandlerTests
    {
        [Fact]
        public void SetStringValue_IsReadBack_AndAMissingValueGivesTheDefault()
        {
            string key = @"Software\weldaVoUtilitiesTests\" + Guid.NewGuid().ToString("N");
            try
            {
                RegistryHandler.SetStringValue(key, "ServerName", "127.0.0.1");

                Assert.Equal("127.0.0.1", RegistryHandler.GetStringValue(key, "ServerName", "default"));
                Assert.Equal("default", RegistryHandler.GetStringValue(key, "Missing", "default"));
                Assert.Equal("default", RegistryHandler.GetStringValue(key + @"\NoSuchKey", "ServerName", "default"));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\weldaVoUtilitiesTests", false);
            }
        }
    }
}

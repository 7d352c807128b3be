using Xunit;

namespace weldaVo.iwObjects.Tests
{
    /// <summary>Reading object ids and profiles as the server and links give them.</summary>
    public class ObjectProfileTests
    {
        [Fact]
        public void FolderLinkNamesItsLibrary()
        {
            Assert.Equal("iwl:dms=srv&lib=LIB1&folder=LIB1!7", IWLink.FromFolderProfile("srv", "LIB1", 7).ToString());
        }
    }
}

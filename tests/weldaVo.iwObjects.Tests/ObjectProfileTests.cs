using Xunit;

namespace weldaVo.iwObjects.Tests
{
    /// <summary>Reading object ids and profiles as the server and links give them.</summary>
    public class ObjectProfileTests
    {
        [Fact]
        public void ObjectIdIsReadFromLegacyLinkAndDottedServerName()
        {
            Assert.Equal("LIB1!12.3", new WObject(null, "iwl:dms=srv&lib=LIB1&num=12&ver=3").ObjectID);

            var obj = new WObject(null, "dms.2:LIB1!12.3");
            Assert.Equal(3, obj.BaseVersion);
            Assert.Equal("LIB1!12.3", obj.ObjectID);
        }

        [Fact]
        public void WorkspaceProfileWithoutOwnerKeepsItsAuthor()
        {
            var ws = new WWorkspace("{\"wstype\":\"workspace\",\"database\":\"LIB1\",\"id\":\"LIB1!5\",\"author\":\"JSMITH\"," +
                "\"author_description\":\"John Smith\",\"operator\":\"AJONES\",\"operator_description\":\"Ann Jones\"}");
            Assert.Equal("JSMITH", ws.Owner);
            Assert.Equal("John Smith", ws.Owner_Description);
        }

        [Fact]
        public void MailTagsSkipAChildThatIsNoTag()
        {
            var tags = SmartPDFDocTags.Create("<im><note /></im>");
            Assert.True(tags.Add(new WMailFileProperties { DocumentId = "LIB1!100.1", SenderId = "JSMITH", SenderEmail = "jsmith@example.com", Database = "LIB1" }));
            var sameDomain = new WMailFileProperties { SenderEmail = "ann@example.com" };

            Assert.True(tags.FindMatch(sameDomain));
            tags.RemoveAllMatches(sameDomain);
            Assert.Empty(tags.Tags);
            Assert.False(tags.FindMatch(sameDomain));
        }

        [Fact]
        public void FolderLinkNamesItsLibrary()
        {
            Assert.Equal("iwl:dms=srv&lib=LIB1&folder=LIB1!7", IWLink.FromFolderProfile("srv", "LIB1", 7).ToString());
        }

        [Fact]
        public void DocumentCopyKeepsItsHash()
        {
            var doc = new WDocument("{\"database\":\"LIB1\",\"id\":\"LIB1!100.1\",\"document_number\":100,\"version\":1,\"hash\":\"9f86d081\"}");
            Assert.Equal("9f86d081", ((WDocument)doc.Clone()).Hash);
        }
    }
}

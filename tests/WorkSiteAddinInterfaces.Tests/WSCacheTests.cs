using Com.weldaVo.WorkSiteAddinInterfaces;
using Xunit;

namespace WorkSiteAddinInterfaces.Tests
{
    /// <summary>
    /// The shared cache the add-in and its commands pass values through ("MasterApplication",
    /// the document id, ...): plain names are shared, hidden items only reach their owner.
    /// </summary>
    public class WSCacheTests
    {
        [Fact]
        public void HiddenItems_ReachOnlyTheirOwner_PlainNamesIgnoreCase()
        {
            var cache = new WSCache();
            cache.Add(" MasterApplication ", true);
            cache.AddProtectedObject("ownerA", "token", "a", EnumCachingOption.Hidden);
            cache.AddProtectedObject("ownerB", "token", "b", EnumCachingOption.Hidden);

            Assert.Equal(true, cache.ItemByName("masterapplication"));
            Assert.Equal("a", cache.ItemByName("OwnerA", "Token"));
            Assert.Equal("b", cache.ItemByName("ownerB", "token"));
            Assert.Null(cache.ItemByName("token"));
        }
    }
}

/*
 * Checks that a signed-in customer's home page shows the demo site with a sign-out link.
 */
using Xunit;

namespace eStore.Tests
{
    public class SiteTests
    {
        [Fact]
        public void SignedInUserSeesTheSiteWithASignOutLink()
        {
            WebPage home = Browser.Customer().Get("/");
            Assert.Contains("eStore demo", home.Html);
            Assert.Contains("signout=true", home.Html);
        }
    }
}

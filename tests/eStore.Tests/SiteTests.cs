using System.Net.Http;
using Xunit;

namespace eStore.Tests
{
    public class SiteTests
    {
        [Fact]
        public void SiteAnswers()
        {
            using (var client = new HttpClient())
            {
                var response = client.GetAsync(Site.Url("/")).Result;
                Assert.True((int)response.StatusCode < 500);
            }
        }
    }
}

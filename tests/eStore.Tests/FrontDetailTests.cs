/*
 * Checks search, product detail, mail to a friend, recently viewed products and the tag module on
 * the running site's seeded store. The Product helper adds a product to that store and maps its
 * friendly URL to the detail page, so tests can open "/{name}.aspx" directly. The seeded store is
 * shared by all tests, so each test uses unique names and checks only the text it created. Mail
 * checks read the mails the site captured through Site.Mails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace eStore.Tests
{
    /// <summary>Search, product detail, e-mail to a friend, recently viewed and tags, on the seeded store (module 1, page 9).</summary>
    public class FrontDetailTests
    {
        /// <summary>A product of the seeded store reached through its friendly URL "/{name}.aspx".</summary>
        private static Guid Product(string name, decimal price, int categoryId = 0, params object[] columnValues)
        {
            Guid product = Db.Product(Db.StoreGuid, categoryId, name, price, columnValues);
            // The friendly URL must equal the "/" + name + ".aspx" that Db.Product stores as the
            // product's url.
            Db.Insert("mp_friendlyurls", "urlid", "siteid", 1, "siteguid", Db.SiteGuid, "friendlyurl", "/" + name + ".aspx",
                "realurl", "~/eStore/ProductDetail.aspx?pageid=9&mid=1&Product=" + product);
            return product;
        }

        [Fact]
        public void SearchBoxFindsProductsByKeywordAndPriceBand()
        {
            string key = Db.Unique("kw");
            Product(key + "cheap", 50000);
            Product(key + "dear", 300000);
            // Eleven more products in the same band give twelve matches, enough for the pager to
            // show two pages.
            for (int i = 0; i < 11; i++) { Product(key + "more" + i, 300000); }
            var browser = new Browser();

            // Price option "2" covers 300000 but not 50000, so only the cheap product is filtered
            // out.
            WebPage result = browser.Post(browser.Get("/store.aspx"), "btnSearch",
                new Dictionary<string, string> { { "txtKeySearch", key }, { "ddlProductCost", "2" } });

            Assert.Equal("/eStoreLoader/SearchResult.aspx", result.Url.AbsolutePath);
            // Only the text from the result list up to its pager is checked, so names shown
            // elsewhere on the page are not counted.
            string found = Regex.Match(result.Html, "class=\"searchresult\".*?class=\"pager\"", RegexOptions.Singleline).Value;
            Assert.Contains(key + "dear", found);
            Assert.DoesNotContain(key + "cheap", found);
            Assert.Contains(">1 / 2</span>", result.Html);
        }

        [Fact]
        public void SearchWithoutMatchSaysSoAndThePromptIsNotSearchedFor()
        {
            string key = Db.Unique("none");
            Product(Db.Unique("any"), 10);
            var browser = new Browser();

            WebPage none = browser.Get("/eStoreLoader/SearchResult.aspx?pageid=9&mid=1&key=" + key + "&sct=-1&sp=-1&ep=-1");
            Assert.Contains("No results found.", none.Html);

            // Posting the prompt text searches with an empty key. That lists products instead of
            // showing the no-results message.
            WebPage all = browser.Post(none, "mainContent$btnSearch", new Dictionary<string, string> { { "txtSearchInput", "Enter search words" } });
            Assert.Contains("&key=&", all.Url.Query);
            Assert.DoesNotContain("No results found.", all.Html);

            string socks = Db.Unique("socks");
            Product(socks + " & laces", 10);
            Product(socks + " wool", 10);
            // The key containing "&" is found as one phrase and shown HTML-encoded. The product
            // matching only the first word is not found.
            WebPage own = browser.Post(none, "mainContent$btnSearch", new Dictionary<string, string> { { "txtSearchInput", socks + " & laces" } });
            Assert.Contains(socks + " &amp; laces", own.Html);
            Assert.DoesNotContain(socks + " wool", own.Html);
        }

        [Fact]
        public void SearchResultShowsAPropertysNameAndValueAsText()
        {
            string key = Db.Unique("prop");
            int cat = Db.Category(1, Db.Unique("cat"));
            Guid size = Db.Property(1, cat, "Size <i>cm</i>");
            Db.Value(1, Product(key, 10, cat), size, "<b>Big</b>");

            string html = new Browser().Get("/eStoreLoader/SearchResult.aspx?pageid=9&mid=1&key=" + key + "&sct=-1&sp=-1&ep=-1").Html;

            // Both the property's name and its value are HTML-encoded, so any markup in them shows
            // as text.
            Assert.Contains("<span class='title'>Size &lt;i&gt;cm&lt;/i&gt;</span><span class='value'>&lt;b&gt;Big&lt;/b&gt;</span>", html);
        }

        [Fact]
        public void DetailShowsNamePriceCategoryPropertiesAndSimilarProducts()
        {
            string category = Db.Unique("cat"), name = Db.Unique("detail");
            int cat = Db.Category(1, category);
            Guid colour = Db.Property(1, cat, Db.Unique("colour"), "position", "Top Left");
            Guid weight = Db.Property(1, cat, Db.Unique("weight"), "position", "Center", "unit", "kg");
            Guid product = Product(name, 259000, cat);
            Db.Value(1, product, colour, "Midnight blue");
            Db.Value(1, product, weight, "1.25");
            string similar = Db.Unique("similar");
            // A second product in the same category is expected among the similar products.
            Product(similar, 1, cat);

            WebPage page = new Browser().Get("/" + name + ".aspx");

            Assert.Contains("productname\">" + name + "<", page.Html);
            Assert.Contains("259.000 ₫", page.Html);
            Assert.Contains(category, page.Html);
            Assert.Contains("Midnight blue", page.Html);
            Assert.Contains("1.25</span><span", page.Html);
            Assert.Contains(similar + "</a>", page.Html);
            // The product is new and was viewed once. The value is compared as a boxed int 1, so
            // the column must come back as an int.
            Assert.Equal(1, Db.Scalar("select viewcount from ud_eStoreProduct where guid = @g", "g", product));
        }

        [Fact]
        public void DetailWithoutProductShowsNoProduct()
        {
            // No Product parameter: the page still returns 200 OK but has no add-to-cart link.
            WebPage page = new Browser().Get("/eStore/ProductDetail.aspx?pageid=9&mid=1");

            Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
            Assert.DoesNotContain("CartAdd.aspx", page.Html);
        }

        [Fact]
        public void SignedInShopperMailsAProductToFriends()
        {
            string name = Db.Unique("mailed"), note = Db.Unique("note");
            Guid product = Product(name, 1000);
            string path = "/eStore/EmailToFriend.aspx?pageid=9&mid=1&g=" + product;
            // An anonymous request is sent to the login page.
            Assert.Equal("/Secure/Login.aspx", new Browser().Get(path).Url.AbsolutePath);
            var browser = Browser.Customer();
            Func<WebPage, int, Dictionary<string, string>> fields = (page, wrong) =>
            {
                // Reads the captcha label "a + b = ", takes the field id from its for attribute,
                // and answers the sum plus the offset wrong.
                Match sum = Regex.Match(page.Html, "<label for=\"([^\"]+)\">(\\d+) \\+ (\\d+) = </label>");
                return new Dictionary<string, string> { { "txtEmailTo", "one@friend.example;two@friend.example" }, { "txtMessage", note },
                    { sum.Groups[1].Value, (int.Parse(sum.Groups[2].Value) + int.Parse(sum.Groups[3].Value) + wrong).ToString() } };
            };

            // An answer off by one is refused: the page stays without "&s=c", marks the captcha
            // error, and no mail carries the note.
            WebPage form = browser.Get(path), refused = browser.Post(form, "btnSendNow", fields(form, 1));
            Assert.DoesNotContain("&s=c", refused.Url.Query);
            Assert.Contains("class=\"captchaerror\"", refused.Html);
            Assert.DoesNotContain(Site.Mails(), m => m.Contains(note));

            WebPage sent = browser.Post(refused, "btnSendNow", fields(refused, 0));
            // A correct answer redirects with "&s=c" and sends one mail to each of the two
            // addresses separated by the semicolon.
            Assert.EndsWith("&s=c", sent.Url.Query);
            var mails = Site.Mails().Where(m => m.Contains("@friend.example"))
                .Where(m => m.Contains(note)).ToList();
            Assert.Equal(2, mails.Count);
            Assert.All(mails, m => Assert.Contains(name, m));
        }

        [Fact]
        public void RecentlyViewedListShowsTheProductsWhoseDetailWasSeen()
        {
            string name = Db.Unique("recent");
            var browser = new Browser();

            // Twelve details are viewed in turn. The list is expected to hold ten of them,
            // including the last one viewed (index 11).
            for (int i = 0; i < 12; i++) { Product(name + i, 1000); browser.Get("/" + name + i + ".aspx"); }

            WebPage page = browser.Get("/store.aspx");
            // The list stays when another module of the page posts back (the search module's store drop-down).
            foreach (string html in new[] { page.Html, browser.PostBack(page, "ddlModules").Html })
            {
                // The list runs from the "productrecently" marker to the next "cleared" after it.
                int recent = html.IndexOf("productrecently");
                string list = html.Substring(recent, html.IndexOf("cleared", recent) - recent);
                Assert.Contains("'>" + name + "11</a>", list);
                Assert.Equal(10, Regex.Matches(list, "'>" + name + "\\d+</a>").Count);
            }
        }

        [Fact]
        public void TagModuleListsTheMostViewedProducts()
        {
            string name = Db.Unique("tag");
            Guid product = Product(name, 1000);
            // Setting the view count one above the current maximum makes this product the most
            // viewed, so it must appear in the tag list.
            Db.Scalar("update ud_eStoreProduct set viewcount = (select max(viewcount) + 1 from ud_eStoreProduct) where guid = @g", "g", product);

            Assert.Matches("tagitem tag\\d+' href='[^']*'>" + name + "</a>", new Browser().Get("/store.aspx").Html);
        }
    }
}

/*
 * Tests the shop front of the running site over HTTP. Pages are fetched and posted back through
 * Browser. The product, breadcrumb and filter web-service methods are called directly with the
 * JSON the page script sends. Test data is prepared with Db calls. Most checks use page 9, module
 * 1 and the seeded store. So any test that changes that store or module 1's settings sets them
 * back in a finally block, because the other tests read the same rows. Service answers are
 * unescaped so that asserts can match plain markup and the "Text" count field.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace eStore.Tests
{
    /// <summary>The shop front's lists, menu and filter in the running site, on the seeded store page (page 9, module 1).</summary>
    public class FrontListTests
    {
        /// <summary>
        /// The seeded store page. Its markup carries the PopulateProductList call, the menu, the
        /// filter and the closed-store message.
        /// </summary>
        private const string StorePage = "/store.aspx";

        /// <summary>A method of the web service called as eStore.js calls it (JSON POST); its answer with the JSON escapes undone.</summary>
        private static string Service(string method, string json)
        {
            using (var client = new HttpClient())
            {
                var content = new StringContent(json, Encoding.UTF8, "application/json");
                // The answer nests escaped markup inside a JSON string. Two Regex.Unescape passes
                // undo escapes up to two levels deep, so asserts can match plain quotes and tags.
                // Each .Result blocks until the post or the read finishes.
                return Regex.Unescape(Regex.Unescape(client.PostAsync(Site.Url("/eStore.asmx/" + method), content).Result.Content.ReadAsStringAsync().Result));
            }
        }

        /// <summary>
        /// Asks GeteStoreProduct for page 1 of a store's products on page 9, module 1. A categoryId
        /// of -1 covers the whole store. sort takes priceasc, pricedesc or an empty string.
        /// property is a filter of the form propertyGuid|value, or an empty string for none. The
        /// values go into the JSON as they are.
        /// </summary>
        private static string Products(Guid store, int categoryId, int pageSize, string sort, string property)
        {
            return Service("GeteStoreProduct", "{\"storeGuid\":\"" + store + "\",\"categoryId\":" + categoryId + ",\"pageId\":9,\"moduleId\":1,"
                + "\"pageNumber\":1,\"pageSize\":" + pageSize + ",\"sortValue\":\"" + sort + "\",\"strArrProperty\":\"" + property + "\","
                + "\"isSpecial\":false,\"isDonation\":false}");
        }

        [Fact]
        public void StoreModuleLoadsItsListAndTheServiceReturnsAPageOfTheStoresProducts()
        {
            Browser admin = Browser.Admin();
            WebPage page = admin.Get(StorePage);
            string html = page.Html;
            // The page script asks for the whole store ('-1') on page 9, module 1, page 1. It
            // takes the page size and sort from the drop-downs' script variables.
            Assert.Contains("PopulateProductList('" + Db.StoreGuid + "', '-1', '9', '1', '1', pageSizeValue, sortValue", html);
            Assert.Contains("/eStore/AdminProductEdit.aspx?pageid=9&amp;mid=1\"", html);
            // A postback of another module on the page (the search module's store list) keeps the list and its drop-downs.
            html = admin.PostBack(page, "ddlModules").Html;
            Assert.Contains("PopulateProductList('" + Db.StoreGuid + "', '-1', '9', '1', '1', pageSizeValue, sortValue", html);
            // After the postback, the page-size list must still have 6 selected. \s* allows
            // whitespace or line breaks between the select and its first option.
            Assert.Matches("class=\"ddlpagesize\">\\s*<option selected=\"selected\" value=\"6\">6</option>", html);
            Assert.Contains("<option value=\"pricedesc\">", html);
            var (store, module) = Db.Store();
            int cat = Db.Category(module, "c");
            // pa, pb and pc are given 20, 10 and 30. Sorting by ascending price with a page size
            // of 2 must list pb, then pa, and leave pc off this page.
            Db.Product(store, cat, "pa", 20);
            Db.Product(store, cat, "pb", 10);
            Db.Product(store, cat, "pc", 30);

            string answer = Products(store, -1, 2, "priceasc", "");

            // "Text" carries the total count of 3, not the 2 products shown on this page.
            Assert.Contains("\"Text\":\"3\"", answer);
            Assert.Matches(">pb<.*>pa<", answer);
            Assert.DoesNotContain(">pc<", answer);
            // A store with no products must report a total of 0.
            Assert.Contains("\"Text\":\"0\"", Products(Db.Store().store, -1, 6, "", ""));
        }

        [Fact]
        public void ClosedStoreShowsItsMessageInsteadOfTheList()
        {
            string message = Db.Unique("closed");
            // The closed flag and message are set on the seeded store. finally always clears them,
            // because every other test reads this store's page.
            Db.Scalar("update ud_eStoreStore set isclosed = true, closedmessage = @m where guid = @g", "m", message, "g", Db.StoreGuid);
            try
            {
                // A fresh Browser that is not signed in views the closed store.
                string html = new Browser().Get(StorePage).Html;
                Assert.Contains(message, html);
                Assert.DoesNotContain("class=\"productlist\"", html);
            }
            finally
            {
                Db.Scalar("update ud_eStoreStore set isclosed = false, closedmessage = '' where guid = @g", "g", Db.StoreGuid);
            }
        }

        [Fact]
        public void CategoryPageShowsTheCategoryItsListAndBreadcrumb()
        {
            string name = Db.Unique("cat");
            int cat = Db.Category(1, name);

            Browser admin = Browser.Admin();
            string html = admin.Get("/eStore/ProductList.aspx?pageid=9&mid=1&catid=" + cat).Html;

            Assert.Contains("<span>" + name + "</span>", html);
            // The admin's dashboard link must show on a category page and also without a catid.
            Assert.Contains("/eStore/AdminDashboard.aspx?pageid=9&amp;mid=1\"", html);
            Assert.Contains("/eStore/AdminDashboard.aspx?pageid=9&amp;mid=1\"", admin.Get("/eStore/ProductList.aspx?pageid=9&mid=1").Html);
            Assert.Contains("PopulateProductList('" + Db.StoreGuid + "', '" + cat + "', '9', '1'", html);
            // BindBreadcrumb must end in a link whose text is the category name.
            Assert.Contains(">" + name + "</a>", Service("BindBreadcrumb", "{\"pageId\":9,\"moduleId\":1,\"categoryId\":" + cat + ",\"strArrProperty\":\"\"}"));

            // With the cart link setting on, the page shows its own cart link; in mode m it has no side columns.
            Db.Scalar("update mp_modulesettings set settingvalue = 'true' where moduleid = 1 and settingname = 'ShowCartLinkSetting'");
            try
            {
                // The cart link's id must contain mainContent, and the link must lead to the cart
                // of page 9, module 1. finally turns the setting off again because module 1's
                // settings are shared by all tests.
                Assert.Matches("id=\"[^\"]*mainContent[^\"]*\" class=\"cartlink\" href=\"[^\"]*/eStore/Cart.aspx\\?pageid=9&amp;mid=1\"",
                    admin.Get("/eStore/ProductList.aspx?pageid=9&mid=1&catid=" + cat).Html);
            }
            finally { Db.Scalar("update mp_modulesettings set settingvalue = 'false' where moduleid = 1 and settingname = 'ShowCartLinkSetting'"); }
            // This checks the page fetched before the setting changed: the normal layout has both
            // side margins. With m=m the page has no margins and no search module.
            Assert.Contains("class=\"center-bothmargins\"", html);
            string mobile = admin.Get("/eStore/ProductList.aspx?pageid=9&mid=1&m=m&catid=" + cat).Html;
            Assert.Contains("class=\"center-nomargins\"", mobile);
            Assert.DoesNotContain("estoresearch", mobile);
        }

        [Fact]
        public void MenuListsTheStoresCategoriesWithTheirChildren()
        {
            string root = Db.Unique("root"), child = Db.Unique("child");
            int rootId = Db.Category(1, root);
            int childId = Db.Category(1, child, rootId);
            // hidden sits under root with showinmenu false. So the menu must leave it out, while
            // child must appear inside root's nested list.
            int hiddenId = Db.Category(1, Db.Unique("hidden"), rootId, "showinmenu", false);

            string html = new Browser().Get(StorePage).Html;

            Assert.Contains("catid=" + rootId + "' catid='" + rootId + "'>" + root, html);
            // The child's link must be in a ul directly after root's link, which is how the menu
            // nests children.
            Assert.Matches(">" + root + " </a></span><ul><li><span><a href='[^']*catid=" + childId + "'", html);
            Assert.DoesNotContain("catid='" + hiddenId + "'", html);
        }

        [Fact]
        public void FilterListsTheCategorysValuesAndNarrowsTheListByOne()
        {
            int cat = Db.Category(1, Db.Unique("cat"));
            // Only a searchable property feeds the filter. Red and Blue are each given to one
            // product of the category.
            Guid color = Db.Property(1, cat, "Color", "issearchable", true);
            string red = Db.Unique("red"), blue = Db.Unique("blue");
            Db.Value(1, Db.Product(Db.StoreGuid, cat, red, 10), color, "Red");
            Db.Value(1, Db.Product(Db.StoreGuid, cat, blue, 10), color, "Blue");

            // The category page holds the filter's hidden value field. The store page renders its
            // filter with the hideme class.
            Assert.Contains("hiddenfiltervalue", new Browser().Get("/eStore/ProductList.aspx?pageid=9&mid=1&catid=" + cat).Html);
            Assert.Contains("hideme efilter", new Browser().Get(StorePage).Html);
            string box = Service("BindFilterCategory", "{\"storeGuid\":\"" + Db.StoreGuid + "\",\"pageId\":9,\"moduleId\":1,\"categoryId\":" + cat
                + ",\"strArrProperty\":\"\"}");
            // Each value links with property='guid|value', the same string Products takes,
            // followed by its product count, (1) here.
            Assert.Contains("property='" + color + "|Red'>Red</a> <span class='count'>(1)", box);
            Assert.Contains(">Blue</a>", box);
            // Filtering on Color|Red must leave exactly one product: red, not blue.
            string list = Products(Db.StoreGuid, cat, 6, "", color + "|Red");
            Assert.Contains("\"Text\":\"1\"", list);
            Assert.Contains(">" + red + "<", list);
            Assert.DoesNotContain(blue, list);

            // A postback of the page (the search box's store list) keeps the filter and its script.
            var browser = new Browser();
            // The catid in the query string makes the postback happen on the filtered view.
            // Afterwards the hidden value and the eStoreAjaxStart call for the property panel must
            // still be there.
            WebPage back = browser.PostBack(browser.Get(StorePage + "?catid=" + cat), "ddlModules");
            Assert.Contains("hiddenfiltervalue", back.Html);
            Assert.Matches("eStoreAjaxStart\\('[^']*pnlProperty'\\)", back.Html);
        }

        [Fact]
        public void ServerSideListPageListsAndSortsTheCategorysProducts()
        {
            int cat = Db.Category(1, Db.Unique("cat"));
            string a = Db.Unique("a"), b = Db.Unique("b");
            Guid size = Db.Property(1, cat, "Size <i>cm</i>");
            // Both the property name and its value contain HTML. Each must come out encoded, in
            // the span form and in the table-cell form alike.
            Db.Value(1, Db.Product(Db.StoreGuid, cat, a, 10), size, "<b>Big</b>");
            Db.Product(Db.StoreGuid, cat, b, 20);
            var browser = new Browser();

            WebPage page = browser.Get("/eStore/ProductRequireList.aspx?pageid=9&mid=1&catid=" + cat);
            // Newlines become spaces because . in a Regex does not match a newline, and the two
            // products may sit on different lines. a at 10 must come before b at 20.
            Assert.Matches(">" + a + "<.*>" + b + "<", page.Html.Replace("\n", " "));
            Assert.Contains("<span class='title'>Size &lt;i&gt;cm&lt;/i&gt;</span><span class='value'>&lt;b&gt;Big&lt;/b&gt;</span>", page.Html);
            Assert.Contains("<td class='property'>Size &lt;i&gt;cm&lt;/i&gt;</td><td class='value'>&lt;b&gt;Big&lt;/b&gt;</td>", page.Html);
            // The product count, 2, shows in a value span.
            Assert.Contains("<span class='value'>2</span>", page.Html);
            // Choosing pricedesc in ddlSort posts back and must reverse the order.
            page = browser.PostBack(page, "ddlSort", "", new Dictionary<string, string> { { "ddlSort", "pricedesc" } });
            Assert.Matches(">" + b + "<.*>" + a + "<", page.Html.Replace("\n", " "));

            // A new category with no products must show the empty-list message.
            string empty = browser.Get("/eStore/ProductRequireList.aspx?pageid=9&mid=1&catid=" + Db.Category(1, "empty")).Html;
            Assert.Contains("No products found.", empty);
        }

        [Fact]
        public void ServerSideListKeepsThePagersPageWhenTheSortChanges()
        {
            int cat = Db.Category(1, Db.Unique("cat"));
            var names = new List<string>();
            // Seven products priced 10 to 70, with names[0] the cheapest and names[6] the dearest.
            for (int i = 1; i <= 7; i++)
            {
                names.Add(Db.Unique("p" + i));
                Db.Product(Db.StoreGuid, cat, names[i - 1], i * 10);
            }
            var browser = new Browser();
            WebPage page = browser.Get("/eStore/ProductRequireList.aspx?pageid=9&mid=1&catid=" + cat);
            // Event argument 2 moves the pager to page 2 of 2, which must hold names[6] in the
            // default order.
            page = browser.PostBack(page, "cpItems", "2");
            Assert.Contains(">" + names[6] + "<", page.Html);
            Assert.Contains("<span class=\"pageinfo\">2 / 2</span>", page.Html);

            // After the sort changes to price descending, the pager stays on page 2. That page now
            // holds the cheapest product, names[0], while names[6] has moved to page 1.
            page = browser.PostBack(page, "ddlSort", "", new Dictionary<string, string> { { "ddlSort", "pricedesc" } });

            Assert.Contains("<span class=\"pageinfo\">2 / 2</span>", page.Html);
            Assert.Contains(">" + names[0] + "<", page.Html);
            Assert.DoesNotContain(">" + names[6] + "<", page.Html);
            // With 12 a page all seven products fit, so the page info disappears. The descending
            // order remains, running from names[6] down to names[0].
            page = browser.PostBack(page, "ddlPageSize", "", new Dictionary<string, string> { { "ddlPageSize", "12" } });
            Assert.DoesNotContain("class=\"pageinfo\"", page.Html);
            Assert.Matches(">" + names[6] + "<.*>" + names[0] + "<", page.Html.Replace("\n", " "));
        }

        [Fact]
        public void LoaderModuleOnTheHomePageLoadsTheSelectedStoresList()
        {
            // The home page holds a loader module that must call PopulateProductList for the
            // seeded store on page 9, module 1.
            string html = new Browser().Get("/").Html;

            Assert.Contains("class=\"estoreloader ", html);
            Assert.Contains("PopulateProductList('" + Db.StoreGuid + "', '-1', '9', '1'", html);
        }

        [Fact]
        public void LoaderModuleAsACarouselOrAsTabsShowsItsStoresProductsAlsoAfterAPostback()
        {
            var (store, module) = Db.Store();
            // The number from a second Db.Store call becomes the id of the new page, the loader
            // module and their page-module row, so page and module share it. module is the new
            // store's module.
            int loader = Db.Store().module;
            // The name contains < and > so that the tabs view's encoding can be checked.
            string category = Db.Unique("a<b>c");
            int cat = Db.Category(module, category);
            Guid colour = Db.Property(module, cat, "Colour"), size = Db.Property(module, cat, "Size");
            Guid first = Db.Product(store, cat, Db.Unique("p1"), 10);
            Db.Value(module, first, colour, "Red");
            Db.Value(module, first, size, "<b>Large</b>");
            Db.Product(store, cat, Db.Unique("p2"), 20);
            string third = Db.Unique("p3");
            Db.Product(store, cat, third, 30);
            // Page "loader" holds a loader module of the new store's products (a carousel of 2 a page) and the search module 3.
            Db.Insert("mp_pages", "pageid", "pageid", loader, "pageguid", Guid.NewGuid(), "siteid", 1, "pagename", "Loader " + loader, "sortorder", 100);
            Db.Insert("mp_modules", "moduleid", "moduleid", loader, "moduleguid", Guid.NewGuid(), "siteid", 1, "featureguid", Guid.NewGuid(),
                "featurename", "eStore Loader", "moduletitle", "Loader " + loader, "controlsrc", "~/eStore/Modules/eStoreLoaderModule.ascx");
            Db.Insert("mp_pagemodules", "pageid", "pageid", loader, "moduleid", loader, "panename", "center");
            Db.Insert("mp_pagemodules", "pageid", "pageid", loader, "moduleid", 3, "panename", "left");
            // Module 8's settings are copied with four changed: the selector points at the new
            // store's module and this page (module-page), the page size is 2, and the slide show
            // and pager are on.
            Db.Scalar("insert into mp_modulesettings (moduleid, settingname, settingvalue) select @l, settingname, case settingname"
                + " when 'eStoreLoaderSelectorSetting' then @s when 'PageSizeSetting' then '2' when 'UseSlideShowSettings' then 'true'"
                + " when 'ShowPagerSetting' then 'true' else settingvalue end from mp_modulesettings where moduleid = 8", "l", loader, "s", module + "-" + loader);
            var browser = new Browser();

            // With 2 a page, the carousel shows p1 and p2 and a pager on page 1, while p3 at 30
            // stays off. p1's values show, with Large's tags encoded.
            WebPage carousel = browser.Get("/Default.aspx?pageid=" + loader);
            Assert.Contains("<span class='value'>Red</span>", carousel.Html);
            Assert.Contains("<span class='value'>&lt;b&gt;Large&lt;/b&gt;</span>", carousel.Html);
            Assert.Contains("_dpItems\"><span>1</span>", carousel.Html);
            Assert.DoesNotContain(third, carousel.Html);
            // A postback from the search module's store list must keep the carousel's products and
            // values.
            Assert.Contains("<span class='value'>&lt;b&gt;Large&lt;/b&gt;</span>", browser.PostBack(carousel, "ddlModules").Html);

            // Turning UseTabSlideSettings on gives the tabs view. The category name must appear
            // only in encoded form, and after a postback p3 must show as a link.
            Db.Scalar("update mp_modulesettings set settingvalue = 'true' where moduleid = @l and settingname = 'UseTabSlideSettings'", "l", loader);
            WebPage tabs = browser.Get("/Default.aspx?pageid=" + loader);
            Assert.Contains(">" + category.Replace("<", "&lt;").Replace(">", "&gt;") + "</span>", tabs.Html);
            Assert.DoesNotContain(category, tabs.Html);
            Assert.Contains(">" + third + "</a>", browser.PostBack(tabs, "ddlModules").Html);
        }
    }
}

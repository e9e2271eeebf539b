/*
 * Tests the customer's order list, order detail and points pages in the running site. Order adds
 * an ud_eStoreOrder row in the seeded store for any user, with extra columns as needed. Pages are
 * read with a customer Browser or an anonymous one. The checks cover who owns an order, totals,
 * status text, redirects and points. Amounts show with dots grouping thousands, as in 312.345 ₫.
 * Tests that change shared rows, such as user 2's points, the discount tiers or the far-future
 * orders, undo them in finally.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace eStore.Tests
{
    /// <summary>The customer's order list, order detail and points pages, on orders and points put in here.</summary>
    public class OrderTests
    {
        /// <summary>
        /// Owner of the orders that the Browser.Customer pages must show as the signed-in
        /// customer's own.
        /// </summary>
        private static readonly Guid Customer = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e4002");
        /// <summary>
        /// Status that the pages must show as Ready to fulfill.
        /// </summary>
        private static readonly Guid Fulfillable = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5003");

        /// <summary>
        /// Passes orderguid, store, user and total first, then any extra column-value pairs. It
        /// returns the new orderguid, taken from the key column named in the insert.
        /// </summary>
        private static Guid Order(Guid user, decimal total, params object[] columnValues)
        {
            return (Guid)Db.Insert("ud_eStoreOrder", "orderguid", new object[] { "orderguid", Guid.NewGuid(), "storeguid", Db.StoreGuid,
                "userguid", user, "ordertotal", total }.Concat(columnValues).ToArray());
        }

        [Fact]
        public void OrderListShowsTheCustomersOrdersAndNotAnothers()
        {
            // other belongs to a new random user, so its guid must not appear in the list.
            Guid mine = Order(Customer, 100000), other = Order(Guid.NewGuid(), 100000);
            string html = Browser.Customer().Get("/eStore/ListOrder.aspx?pageid=9&mid=1").Html;
            Assert.Contains("orderid=" + mine, html);
            Assert.DoesNotContain(other.ToString(), html);
        }

        [Fact]
        public void OrderDetailShowsTotalsItemsAndStatusAndFinishGoesBackToTheList()
        {
            string item = Db.Unique("item"), name = Db.Unique("buyer");
            // The totals are chosen to add up: subtotal 312345 less discount 12345 gives the total
            // of 300000. The line of 3 at 104115 also comes to 312345.
            Guid order = Order(Customer, 300000, "subtotal", 312345, "discount", 12345, "statusguid", Fulfillable,
                "deliverysuburb", "Ngân Lượng", "billingfirstname", name);
            Guid product = Db.Product(Db.StoreGuid, 0, item, 1, "isvisible", false);
            Db.Insert("ud_eStoreOrderProduct", "orderguid", "orderguid", order, "productguid", product, "name", item, "productprice", 104115, "quantity", 3);
            var browser = Browser.Customer();
            WebPage page = browser.Get("/eStore/OrderDetail.aspx?pageid=9&mid=1&b=lo&orderid=" + order);
            // The item link uses the product's name as its page name, even though the product is
            // not visible.
            foreach (string text in new[] { "312.345 ₫", "12.345 ₫", "300.000 ₫", "Status</span>: Ready to fulfill", item, "312.345", "/" + item + ".aspx'>", name, "id=\"NL\"" })
            {
                Assert.Contains(text, page.Html);
            }
            Assert.Contains("orderId: '" + order, page.Html);
            // Viewing the detail page must mark the order as tracked for analytics.
            Assert.True((bool)Db.Scalar("select analyticstracked from ud_eStoreOrder where orderguid = @o", "o", order));

            Db.Scalar("update ud_eStoreOrder set deliverysuburb = '' where orderguid = @o", "o", order);
            // The page is fetched again after the suburb is cleared, so the posted form carries
            // the current data. Finish must then lead back to the order list.
            page = browser.Post(browser.Get(page.Url.PathAndQuery), "btnFinish");
            Assert.EndsWith("/eStore/ListOrder.aspx", page.Url.AbsolutePath);
        }

        [Fact]
        public void OrderDetailSendsUnknownOrdersToTheStoreAndOthersOrdersToAccessDenied()
        {
            var browser = Browser.Customer();
            // An unknown order, and an order with the status held in cancelled, both lead to the
            // store page. Another user's order leads to AccessDenied.
            Assert.EndsWith("/store.aspx", browser.Get("/eStore/OrderDetail.aspx?pageid=9&mid=1&orderid=" + Guid.NewGuid()).Url.AbsolutePath);
            Guid cancelled = Order(Customer, 100000, "statusguid", new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5005"));
            Assert.EndsWith("/store.aspx", browser.Get("/eStore/OrderDetail.aspx?pageid=9&mid=1&orderid=" + cancelled).Url.AbsolutePath);
            Guid other = Order(Guid.NewGuid(), 100000);
            Assert.EndsWith("/AccessDenied.aspx", browser.Get("/eStore/OrderDetail.aspx?pageid=9&mid=1&orderid=" + other).Url.AbsolutePath);
        }

        [Fact]
        public void PointsPageShowsPointsRankTheTiersDiscountAndEachOrdersPoints()
        {
            // A point total beyond the int range plus a random part. It is used as both ends of a
            // new tier, so user 2 falls into that tier alone.
            long points = 900000000000L + new Random().Next();
            string rank = Db.Unique("rank");
            // User 2's old points are kept, or null when there was no row, so finally can restore
            // or delete them.
            object before = Db.Scalar("select point from ud_eStorePoint where userid = 2");
            Guid tier = (Guid)Db.Insert("ud_eStorePointDiscount", "guid", "guid", Guid.NewGuid(), "rank", rank, "pointmin", points,
                "pointmax", points, "discountrate", 7.5);
            try
            {
                Db.Scalar("insert into ud_eStorePoint values (2, @p) on conflict (userid) do update set point = @p", "p", points);
                Guid order = Order(Customer, 259999, "statusguid", Fulfillable);
                string html = Browser.Customer().Get("/eStore/UserPoint.aspx?pageid=9&mid=1").Html;
                Assert.Contains("Your points: " + points, html);
                Assert.Contains("Rank: " + rank, html);
                // The rate 7.5 shows with a comma as its decimal mark.
                Assert.Contains("Discount rate: 7,5%", html);
                // The tier table must also list the rank with the lowest pointmin.
                Assert.Contains("<td>" + Db.Scalar("select rank from ud_eStorePointDiscount order by pointmin limit 1") + "</td>", html);
                // The order's row, matched from its guid to the row's end, must show the status,
                // the total 259.999 and 25 points.
                Assert.Contains("<td>Ready to fulfill</td><td>259.999</td><td>25</td>", Regex.Match(html, order + ".*?</tr>", RegexOptions.Singleline).Value);
            }
            finally
            {
                Db.Scalar("delete from ud_eStorePointDiscount where guid = @g", "g", tier);
                Db.Scalar(before == null ? "delete from ud_eStorePoint where userid = 2" : "update ud_eStorePoint set point = @p where userid = 2", "p", before);
            }
        }

        [Fact]
        public void PointsPageShowsTheNextTenOrdersOnItsPagerLink()
        {
            // The dates lie a century ahead, so these eleven orders lead a newest-first list. Ten
            // fit on a page: page 1 runs from orders[10] down to orders[1], and orders[0] falls
            // alone onto page 2.
            DateTime latest = DateTime.UtcNow.AddYears(100);
            Guid[] orders = Enumerable.Range(0, 11).Select(i => Order(Customer, 100000, "completed", latest.AddMinutes(i))).ToArray();
            try
            {
                var browser = Browser.Customer();
                WebPage first = browser.Get("/eStore/UserPoint.aspx?pageid=9&mid=1");
                Assert.Contains(orders[1].ToString(), first.Html);
                Assert.DoesNotContain(orders[0].ToString(), first.Html);
                // Page$2 is the grid's postback argument for its second page.
                WebPage second = browser.PostBack(first, "grdOrders", "Page$2");
                Assert.Contains(orders[0].ToString(), second.Html);
                Assert.DoesNotContain(orders[1].ToString(), second.Html);
            }
            finally
            {
                foreach (Guid order in orders) { Db.Scalar("delete from ud_eStoreOrder where orderguid = @o", "o", order); }
            }
        }

        [Fact]
        public void OrderAndPointPagesSendVisitorsToSignIn()
        {
            var visitor = new Browser();
            // A visitor who is not signed in is sent to the login page from both pages.
            Assert.EndsWith("/Secure/Login.aspx", visitor.Get("/eStore/ListOrder.aspx?pageid=9&mid=1").Url.AbsolutePath);
            Assert.EndsWith("/Secure/Login.aspx", visitor.Get("/eStore/UserPoint.aspx?pageid=9&mid=1").Url.AbsolutePath);
        }
    }
}

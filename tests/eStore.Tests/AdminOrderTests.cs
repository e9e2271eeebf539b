/*
 * Drives the store's order, point tier, point reset, sales report and bank list admin pages
 * through Browser, then checks the database rows behind them. Order makes a user of its own with a
 * point balance and an order of that user, so each test acts on its own data. Row finds an order's
 * grid row prefix on the history page, and Click builds the coordinate fields that count as an
 * image-button click.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace eStore.Tests
{
    /// <summary>The store's order, point, sales and bank admin pages, signed in as the seeded admin.</summary>
    public class AdminOrderTests
    {
        /// <summary>
        /// The order history page for module 1 on page 9, used by the status and delete tests and
        /// by the denial test.
        /// </summary>
        private const string History = "/eStore/AdminOrderHistory.aspx?pageid=9&mid=1";
        /// <summary>
        /// A status value posted to the status dropdown and then read back from the order.
        /// </summary>
        private static readonly Guid Fulfilled = new Guid("5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5004");

        /// <summary>A user of the site of its own with the given points, and an order of the seeded store of that user.</summary>
        private static (Guid order, int userId) Order(decimal total, long points)
        {
            // Random.Next's upper bound is exclusive, so ids run from 100000 up to int.MaxValue -
            // 1.
            int userId = new Random().Next(100000, int.MaxValue);
            Guid user = Guid.NewGuid();
            // The user gets no roles; it only owns the order and the points.
            Db.Insert("mp_users", "userid", "userid", userId, "userguid", user, "siteid", 1, "name", "u" + userId,
                "email", Db.Unique("u") + "@estore.example", "password", "x", "roles", "");
            Db.Insert("ud_eStorePoint", "userid", "userid", userId, "point", points);
            Guid order = (Guid)Db.Insert("ud_eStoreOrder", "orderguid", "orderguid", Guid.NewGuid(), "storeguid", Db.StoreGuid,
                "userguid", user, "ordertotal", total, "subtotal", total, "customerfirstname", Db.Unique("c"), "deliverysuburb", "bank");
            return (order, userId);
        }

        /// <summary>The form name prefix of the order history row of the order ("ctl00$mainContent$grdOrders$ctl05$").</summary>
        private static string Row(WebPage page, Guid order)
        {
            // Matches the element whose relorder attribute is the order's Guid, then the input
            // directly inside it whose name ends in $ckbdelete, and captures that name up to and
            // including the '$'.
            return Regex.Match(page.Html, "relorder=\"" + order + "\"[^>]*><input[^>]*name=\"([^\"]*\\$)ckbdelete\"").Groups[1].Value;
        }

        private static Dictionary<string, string> Click(string imageButton)
        {
            // WebForms reads an image-button click from the name.x and name.y fields.
            // Browser.Post's button argument posts name=x, so image buttons go through this helper
            // instead.
            return new Dictionary<string, string> { { imageButton + ".x", "1" }, { imageButton + ".y", "1" } };
        }

        [Fact]
        public void AdminChangesAnOrdersStatus()
        {
            Guid order = Order(50000m, 0).order;
            Browser admin = Browser.Admin();
            WebPage page = admin.Get(History);
            string row = Row(page, order);
            // The row prefix already holds '$', so Post sends these keys as given instead of
            // resolving them with Name.
            var fields = Click(row + "ibtnUpdate");
            // Without this entry, Form would post whichever option the row's dropdown rendered as
            // selected.
            fields[row + "orderStatusControl$ddlStatus"] = Fulfilled.ToString();
            admin.Post(page, null, fields);
            Assert.Equal(Fulfilled, Db.Scalar("select statusguid from ud_eStoreOrder where orderguid = @o", "o", order));
        }

        [Fact]
        public void AdminDeletesAnOrderAndTheCustomerLosesItsPoints()
        {
            var (order, userId) = Order(125000m, 100);
            Browser admin = Browser.Admin();
            WebPage page = admin.Get(History);
            admin.Post(page, null, Click(Row(page, order) + "ibtnDelete"));
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_eStoreOrder where orderguid = @o", "o", order));
            // The customer started with 100 points, so deleting the 125000 order is expected to
            // take 12 away.
            Assert.Equal(88L, Db.Scalar("select point from ud_eStorePoint where userid = @u", "u", userId));
        }

        [Fact]
        public void AdminSeesACustomersOrderDetail()
        {
            Guid order = Order(77000m, 0).order, zero = Order(0m, 0).order;
            Db.Scalar("update ud_eStoreOrder set statusguid = '5e2f1c8a-0d3b-4c6e-9a71-2b8d4f6e5005' where orderguid = @o", "o", order);
            // The point row of user id 1 is forced to 0, and the tier added below covers exactly 0
            // points at rate 10.
            Db.Scalar("insert into ud_eStorePoint values (1, 0) on conflict (userid) do update set point = 0");
            Guid tier = (Guid)Db.Insert("ud_eStorePointDiscount", "guid", "guid", Guid.NewGuid(), "pointmin", 0, "pointmax", 0, "discountrate", 10);
            try
            {
                Browser admin = Browser.Admin();
                WebPage page = admin.Get("/eStore/AdminOrderDetail.aspx?pageid=9&mid=1&order=" + order);
                Assert.EndsWith("/eStore/AdminOrderDetail.aspx", page.Url.AbsolutePath);
                // The total 77000 is shown with '.' grouping and the ₫ sign after it. The page
                // must not show the Your points section.
                Assert.Contains("77.000 ₫", page.Html);
                Assert.DoesNotContain("Your points", page.Html);
                Assert.EndsWith("/eStore/AdminOrderDetail.aspx", admin.Get("/eStore/AdminOrderDetail.aspx?pageid=9&mid=1&order=" + zero).Url.AbsolutePath);
                // Opening a zero-total order's detail must stay on the detail page and leave the
                // order in place.
                Assert.Equal(1L, Db.Scalar("select count(*) from ud_eStoreOrder where orderguid = @o", "o", zero));
            }
            finally
            {
                // The added tier is removed even when an assertion fails.
                Db.Scalar("delete from ud_eStorePointDiscount where guid = @g", "g", tier);
            }
        }

        [Fact]
        public void AdminCreatesAndDeletesAPointTier()
        {
            string rank = Db.Unique("rank");
            Browser admin = Browser.Admin();
            WebPage page = admin.Get("/eStore/AdminPointDiscount.aspx?pageid=9&mid=1");
            page = admin.Post(page, "btnSave", new Dictionary<string, string>
                { { "txtRank", rank }, { "txtPointMin", "100" }, { "txtPointMax", "499" }, { "txtDiscountRate", "5" } });
            Assert.Contains(rank, page.Html);
            // The tier is found by its rank together with the values entered, and its Guid picks
            // it for deletion through g below.
            var tier = (Guid)Db.Scalar("select guid from ud_eStorePointDiscount where rank = @r and pointmax = 499 and discountrate = 5", "r", rank);

            page = admin.Get("/eStore/AdminPointDiscount.aspx?pageid=9&mid=1&g=" + tier);
            admin.Post(page, "btnDelete");
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_eStorePointDiscount where guid = @g", "g", tier));
        }

        [Fact]
        public void AdminResetsEveryCustomersPoints()
        {
            int userId = Order(10000m, 42).userId;
            Browser admin = Browser.Admin();
            admin.Post(admin.Get("/eStore/AdminResetPoint.aspx"), "btnResetPoint");
            Assert.Equal(0L, Db.Scalar("select point from ud_eStorePoint where userid = @u", "u", userId));
            // The reset must zero every row in ud_eStorePoint, not only this test's user.
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_eStorePoint where point <> 0"));
        }

        [Fact]
        public void SalesPagesShowTheSumsOfTheReportRows()
        {
            string module = Db.Unique("module"), email = Db.Unique("buyer") + "@estore.example";
            Guid moduleGuid = Guid.NewGuid(), user = Guid.NewGuid();
            // The two rows share one module title, user and email, so their sum 112.34 should
            // appear on a single module row and a single customer row.
            foreach (decimal amount in new[] { 12.34m, 100m })
            {
                Db.Insert("mp_commercereport", "rowguid", "rowguid", Guid.NewGuid(), "siteguid", Db.SiteGuid, "moduleguid", moduleGuid,
                    "moduletitle", module, "orderguid", Guid.NewGuid(), "userguid", user, "username", "Buyer", "useremail", email, "subtotal", amount);
            }
            // Total sales across all time are formatted in vi-VN currency here, just as the page
            // formats them.
            var us = new CultureInfo("vi-VN");
            string allTime = ((decimal)Db.Scalar("select sum(subtotal) from mp_commercereport where siteguid = @s", "s", Db.SiteGuid)).ToString("C", us);
            Browser admin = Browser.Admin();

            string summary = admin.Get("/eStore/AdminSalesSummary.aspx").Html;
            Assert.Contains(allTime, summary);
            // Under this currency format the sum 112.34 shows as 112 ₫.
            Assert.Matches("<td>" + module + "</td><td>112 ₫</td>", summary);
            Assert.Matches("<td>" + email + "</td><td>112 ₫</td>", summary);
            // The sales chart is rendered as an image with this element id.
            Assert.Contains("<img id=\"ctl00_mainContent_zgSales\"", summary);

            Assert.Matches("<td>" + email + "</td><td>112 ₫</td>", admin.Get("/eStore/AdminSalesCustomerReport.aspx").Html);
        }

        [Fact]
        public void AdminAddsAndDeletesABankAccount()
        {
            string number = Db.Unique("acc");
            Browser admin = Browser.Admin();
            WebPage page = admin.Get("/estore/banklist.aspx");
            // Shows the footer insert row when the page does not render it yet.
            if (!page.Html.Contains("txtAccountNumberFooter")) { page = admin.Post(page, "btnAddNew"); }
            page = admin.PostBack(page, "lnkInsert", "", new Dictionary<string, string> { { "txtAccountNumberFooter", number }, { "txtBankFooter", "Test bank" } });
            Assert.Equal(1L, Db.Scalar("select count(*) from ud_BankList where accountnumber = @n and bank = 'Test bank'", "n", number));

            // Finds the first lnkDelete postback after the new account number, accepting the quote
            // as ' or &#39;. That is the delete link of the account's own row.
            string delete = Regex.Match(page.Html, number + ".*?__doPostBack\\((?:'|&#39;)([^'&]*lnkDelete)", RegexOptions.Singleline).Groups[1].Value;
            admin.PostBack(page, delete);
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_BankList where accountnumber = @n", "n", number));
        }

        [Fact]
        public void CustomerIsDeniedTheAdminPages()
        {
            Browser customer = Browser.Customer();
            foreach (string path in new[] { History, "/eStore/AdminSalesSummary.aspx", "/estore/banklist.aspx" })
            {
                // Each page must redirect a customer to AccessDenied.aspx.
                Assert.EndsWith("/AccessDenied.aspx", customer.Get(path).Url.AbsolutePath);
            }
        }
    }
}

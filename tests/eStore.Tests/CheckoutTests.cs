/*
 * Checks the cart and checkout pages of the running site. Each test uses its own Browser and a
 * product with a unique name, so page, database and mail checks only ever match that test's own
 * rows. AddToCart creates the product, adds it and lands on the cart page. CartGuid reads the cart
 * id from that page, and Items counts the cart's rows in the database directly, without going
 * through the site. The checkout steps post forms from the page the previous request returned, so
 * each test follows the order a shopper would.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace eStore.Tests
{
    /// <summary>Cart and checkout of the seeded store (module 1 on page 9) through the running site.</summary>
    public class CheckoutTests
    {
        /// <summary>
        /// Query string naming the seeded store's page and module. Every checkout URL carries it so
        /// the pages can find the store.
        /// </summary>
        private const string Store = "pageid=9&mid=1";

        /// <summary>Adds a new product of the seeded store to the shopper's cart; returns the page it lands on.</summary>
        private static WebPage AddToCart(Browser shopper, string name)
        {
            // A new product is created on every call, in category 0 at price 150000, so each cart
            // holds only that item. The cart test expects this price to show as "150.000 ₫".
            return shopper.Get("/eStore/CartAdd.aspx?Product=" + Db.Product(Db.StoreGuid, 0, name, 150000) + "&" + Store);
        }

        /// <summary>
        /// Takes the first "cart=" followed by 36 hex digits or hyphens, which is the length of a
        /// hyphenated Guid. The checkout link on the cart page carries it.
        /// </summary>
        private static string CartGuid(WebPage cart)
        {
            return Regex.Match(cart.Html, "cart=([0-9a-f-]{36})").Groups[1].Value;
        }

        /// <summary>
        /// PostgreSQL returns count(*) as a bigint, so the result is cast to long and compared with
        /// 1L or 0L.
        /// </summary>
        private static long Items(string cart)
        {
            return (long)Db.Scalar("select count(*) from ud_eStoreCartProduct where cartguid = @c", "c", Guid.Parse(cart));
        }

        /// <summary>
        /// Invoice fields posted by the checkout forms, keyed by control id. Callers overwrite
        /// single keys to vary a case.
        /// </summary>
        private static Dictionary<string, string> Invoice(string contactName)
        {
            return new Dictionary<string, string> { { "txtBusinessName", "ACME" }, { "txtTaxCode", "0101" }, { "txtBillAddress", "1 Main St" },
                { "txtContactName", contactName }, { "txtContactPhone", "0901" }, { "txtEmail", "buyer@example.com" } };
        }

        [Fact]
        public void AddedProductIsInTheCartAndCountedByTheCartLink()
        {
            var shopper = new Browser();
            string name = Db.Unique("lamp");
            WebPage cart = AddToCart(shopper, name);
            // Adding an item redirects, so the final URL is the cart page rather than CartAdd.
            Assert.Equal("/eStore/Cart.aspx", cart.Url.AbsolutePath);
            // The row shows name, quantity 1 and the price with dot grouping.
            Assert.Contains("<td>" + name + "</td><td>1</td><td>150.000 ₫</td>", cart.Html);
            Assert.Contains("Subtotal: 150.000 ₫", cart.Html);
            // Changing the price in the database and reloading the same cart URL shows the
            // subtotal follows the product's current price.
            Db.Scalar("update ud_eStoreProduct set price = 300000 where name = @n", "n", name);
            Assert.Contains("Subtotal: 300.000 ₫", shopper.Get(cart.Url.PathAndQuery).Html);
            // The link to checkout carries the store query, HTML-encoded as &amp;, and the same
            // cart guid.
            Assert.Contains("/eStore/Thanh-toan.aspx?pageid=9&amp;mid=1&amp;cart=" + CartGuid(cart), cart.Html);
            // Another page requested with the same Browser still counts one item.
            Assert.Contains("View cart (1)", shopper.Get("/store.aspx").Html);
        }

        [Fact]
        public void BankTransferMailsTheChosenBankDateAndItemsThenEmptiesTheCart()
        {
            var shopper = new Browser();
            string name = Db.Unique("lamp"), bank = Db.Unique("bank");
            // A second bank is inserted first, so the chosen bank is not simply the first entry.
            // Only the later id is posted.
            Db.Insert("ud_BankList", "id", "accountnumber", "1", "bank", Db.Unique("bank"));
            int bankId = (int)Db.Insert("ud_BankList", "id", "accountnumber", "2", "bank", bank);
            string cart = CartGuid(AddToCart(shopper, name));
            WebPage choice = shopper.Get("/eStore/Thanh-toan.aspx?" + Store + "&cart=" + cart);
            // Option "0" of the payment list leads to the bank-transfer form, which lists the
            // cart's items.
            WebPage form = shopper.Post(choice, "btnContinue", new Dictionary<string, string> { { "rblstThanhToan", "0" } });
            Assert.Equal("/thanh-toan-qua-ngan-hang.aspx", form.Url.AbsolutePath);
            Assert.Contains("<td>" + name + "</td>", form.Html);

            Dictionary<string, string> fields = Invoice("An");
            fields["lstBankPaying"] = bankId.ToString();
            fields["datDatePayment"] = "12/25/2030";
            // An email without "@" makes this first post fail. The cart must still hold its item
            // afterwards.
            fields["txtEmail"] = "buyer.example.com";
            WebPage failed = shopper.Post(form, "btnFeedBack", fields);
            Assert.Contains("An error occurred while processing the transaction.", failed.Html);
            Assert.Equal(1L, Items(cart));
            fields["txtEmail"] = "buyer@example.com";
            // The retry posts from the failed page, using that page's form state.
            WebPage done = shopper.Post(failed, "btnFeedBack", fields);
            Assert.Contains("Thank you for your order.", done.Html);
            // Single: exactly one captured mail mentions this test's unique product name.
            string mail = Site.Mails().Single(m => m.Contains(name));
            Assert.Contains("<td>" + bank + "</td>", mail);
            // The date is posted month-first and must appear day-first in the mail.
            Assert.Contains("25/12/2030", mail);
            // The cart is emptied only after a successful order.
            Assert.Equal(0L, Items(cart));
        }

        [Fact]
        public void BankTransferFormRequiresAContactNameBeforeItPosts()
        {
            var shopper = new Browser();
            string cart = CartGuid(AddToCart(shopper, Db.Unique("lamp")));
            string html = shopper.Get("/thanh-toan-qua-ngan-hang.aspx?" + Store + "&cart=" + cart).Html;
            // Finds the client-side validator object whose controltovalidate ends in
            // txtContactName. The \w* allows any prefix the page adds to the id. The checks then
            // read its script settings without posting.
            string validator = Regex.Match(html, "(\\w+)\\.controltovalidate = \"\\w*txtContactName\"").Groups[1].Value;
            Assert.Contains(validator + ".evaluationfunction = \"RequiredFieldValidatorEvaluateIsValid\"", html);
            Assert.Contains(validator + ".errormessage = \"Name is required.\"", html);
        }

        [Fact]
        public void PayingAtTheOfficeEmptiesTheCart()
        {
            var shopper = new Browser();
            string cart = CartGuid(AddToCart(shopper, Db.Unique("lamp")));
            WebPage confirm = shopper.Get("/thanh-toan-tai-van-phong-cong-ty.aspx?" + Store + "&cart=" + cart);
            // Posting the office-payment confirmation ends at the site root.
            Assert.Equal("/", shopper.Post(confirm, "btnFeedBack").Url.AbsolutePath);
            Assert.Equal(0L, Items(cart));
        }

        [Fact]
        public void AnUnknownCartLeadsHome()
        {
            // A random Guid matches no cart, so both checkout entry pages redirect home. A fresh
            // Browser is used for each.
            string query = "?" + Store + "&cart=" + Guid.NewGuid();
            Assert.Equal("/", new Browser().Get("/eStore/Thanh-toan.aspx" + query).Url.AbsolutePath);
            Assert.Equal("/", new Browser().Get("/thanh-toan-qua-ngan-hang.aspx" + query).Url.AbsolutePath);
        }

        [Fact]
        public void PayPalErrorPageShowsItsMessage()
        {
            Assert.Contains("There was a problem with your PayPal payment.", new Browser().Get("/eStore/PayPalGatewayError.aspx").Html);
        }
    }
}

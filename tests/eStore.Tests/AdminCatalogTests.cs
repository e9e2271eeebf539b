/*
 * Drives the store's catalogue admin pages through Browser as the signed-in admin, then checks the
 * rows those pages wrote by querying the database directly. Each test works on names made fresh
 * for that test, so it finds its own rows without clearing what earlier runs left. Image buttons
 * are clicked by posting their name with .x and .y coordinates. Fields are addressed either by
 * control id, which Browser.Post resolves through WebPage.Name, or by a full form name containing
 * '$', which it posts as given.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace eStore.Tests
{
    /// <summary>The catalogue admin pages of the seeded store (module 1 on page 9), signed in as the admin.</summary>
    public class AdminCatalogTests
    {
        /// <summary>
        /// Every admin page here is opened for module 1 on page 9; the denial test reuses the same
        /// query.
        /// </summary>
        private const string Query = "?pageid=9&mid=1";

        [Fact]
        public void AdminCreatesACategoryAndItsProperty()
        {
            Browser admin = Browser.Admin();
            // name and property are used both to fill the forms and to find the rows afterwards.
            string name = Db.Unique("cat"), property = Db.Unique("prop");
            WebPage page = admin.Get("/eStore/AdminCategoryEdit.aspx" + Query);
            // Saving without a catid in the address is what makes this a new category, whose id is
            // then looked up by name.
            admin.Post(page, "btnSave", new Dictionary<string, string> { { "txtName", name }, { "txtCategoryOrderNumber", "4" } });
            int id = (int)Db.Scalar("select categoryid from ud_eStoreCategory where moduleid = 1 and name = @n", "n", name);

            page = admin.Get("/eStore/AdminCategoryEdit.aspx" + Query + "&catid=" + id);
            // Posting with catid set attaches the property to that category; txtPropertyDef
            // carries the two choices S and M separated by '|'.
            admin.Post(page, "btnSaveProperty", new Dictionary<string, string> { { "txtProperty", property }, { "txtUnit", "cm" },
                { "ddlPropertyType", "ComboBox" }, { "ddlPropertyPosition", "Top Right" }, { "txtPropertyDef", "S|M" } });
            // The four stored columns are joined with spaces, so a single comparison checks type,
            // position, definition and unit together.
            Assert.Equal("ComboBox Top Right S|M cm", Db.Scalar("select propertytype || ' ' || position || ' ' || propertydef || ' ' || unit"
                + " from ud_eStoreProperty where categoryid = @c and property = @p", "c", id, "p", property));

            page = admin.Get("/eStore/AdminCategoryEdit.aspx" + Query + "&catid=" + id);
            // These are the first data row's two image buttons in the gvItems grid. Each click is
            // posted on the page the previous click returned, so the second one sees the state
            // left by the first.
            foreach (string button in new[] { page.Name("gvItems$ctl02$ctl00"), page.Name("gvItems$ctl02$ctl01") })
            {
                page = admin.Post(page, null, new Dictionary<string, string> { { button + ".x", "1" }, { button + ".y", "1" } });
            }
            // Only txtProperty is changed; every other field goes back with the values the page
            // rendered.
            admin.Post(page, "btnSaveProperty", new Dictionary<string, string> { { "txtProperty", property + "2" } });
            // string_agg joins every property name of the category, so this fails if the original
            // name is still there beside the new one.
            Assert.Equal(property + "2", Db.Scalar("select string_agg(property, ',') from ud_eStoreProperty where categoryid = @c", "c", id));

            page = admin.Get("/eStore/AdminCategoryEdit.aspx" + Query);
            string edit = page.Name("ibtnEdit");
            // Clicking edit with the form's default selections must redirect to an address
            // carrying catid=0.
            page = admin.Post(page, null, new Dictionary<string, string> { { edit + ".x", "1" }, { edit + ".y", "1" } });
            Assert.Contains("catid=0", page.Url.Query);
            // Saving from that catid=0 page must create exactly one category with the new name.
            admin.Post(page, "btnSave", new Dictionary<string, string> { { "txtName", name + "2" } });
            Assert.Equal(1L, Db.Scalar("select count(*) from ud_eStoreCategory where moduleid = 1 and name = @n", "n", name + "2"));
        }

        [Fact]
        public void AdminCreatesAProductWithImageAndPropertyValueThenEditsIt()
        {
            // The image file goes in the temp folder and is named after the product, so parallel
            // runs do not share a file.
            string name = Db.Unique("prod"), image = Path.Combine(Path.GetTempPath(), name + ".png");
            File.WriteAllBytes(image, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg=="));
            int category = Db.Category(1, Db.Unique("cat"));
            // The b-name gets ordernumber 1 and the a-name gets 2, so names and order numbers sort
            // in opposite directions.
            Db.Category(1, "b" + name, category, "ordernumber", 1);
            Db.Category(1, "a" + name, category, "ordernumber", 2);
            Guid property = Db.Property(1, category, "Size");
            string value = "txt" + property;
            Browser admin = Browser.Admin();
            WebPage page = admin.Get("/eStore/AdminProductEdit.aspx" + Query + "&product=");
            // Passes only when the list follows ordernumber rather than name and prefixes each
            // entry with ---.
            Assert.Matches("(?s)>---b" + name + "<.*>---a" + name + "<", page.Html);
            // The category is chosen through its auto-postback, as a browser would do, before the
            // save posts the field txt followed by the property's Guid.
            page = admin.PostBack(page, "lbCategory", "", new Dictionary<string, string> { { "lbCategory", category.ToString() } });
            // Passing a files dictionary makes Post send multipart form data, with the file
            // attached under nuImageUrl's full form name. The price uses a comma as its decimal
            // separator.
            admin.Post(page, "btnSave", new Dictionary<string, string> { { "txtName", name }, { "txtPrice", "12,5" }, { value, "7" } },
                new Dictionary<string, string> { { "nuImageUrl", image } });

            Guid product = (Guid)Db.Scalar("select guid from ud_eStoreProduct where name = @n", "n", name);
            string file = (string)Db.Scalar("select imageurl from ud_eStoreProduct where guid = @g", "g", product);
            // This goes five levels up from the test output folder to the site's eStoreImages
            // folder; the stored imageurl is a file name relative to it.
            string folder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../site/Data/eStoreImages"));
            Assert.True(File.Exists(Path.Combine(folder, file)));
            // Beside the image, a thumbnail must exist with _t added to its name and a .png
            // extension.
            Assert.True(File.Exists(Path.Combine(folder, Path.GetFileNameWithoutExtension(file) + "_t.png")));
            Assert.Equal("7", Db.Scalar("select propertyvalue from ud_eStorePropertyValue where productguid = @g", "g", product));

            page = admin.Get("/eStore/AdminProductEdit.aspx" + Query + "&product=" + product);
            // The checkbox is posted with an empty value, and the assertion below expects
            // isvisible to become false. The description editor's key already holds a '$', so Post
            // sends it as given.
            admin.Post(page, "btnSave", new Dictionary<string, string> { { "chkIsVisible", "" }, { value, "8" },
                { page.Name("edDescription$text"), "<p>Warm <b>light</b></p>" } });
            // 12,5 from the first save was stored as 12.5, and the visibility and description come
            // from this second save.
            Assert.Equal("12.5 false <p>Warm <b>light</b></p>", Db.Scalar("select price || ' ' || isvisible || ' ' || description"
                + " from ud_eStoreProduct where guid = @g", "g", product));
            Assert.Equal("8", Db.Scalar("select propertyvalue from ud_eStorePropertyValue where productguid = @g", "g", product));

            // A save with no changes re-posts the rendered description. Form HTML-decodes text
            // areas, so the stored markup must come back unchanged.
            admin.Post(admin.Get("/eStore/AdminProductEdit.aspx" + Query + "&product=" + product), "btnSave");
            Assert.Equal("<p>Warm <b>light</b></p>", Db.Scalar("select description from ud_eStoreProduct where guid = @g", "g", product));

            // The price here carries a trailing currency sign after the comma decimal, and the
            // assertion below expects it to be stored as 13.5.
            admin.Post(admin.Get("/eStore/AdminProductEdit.aspx" + Query + "&product=" + product), "btnSave",
                new Dictionary<string, string> { { "txtPrice", "13,5 \u20ab" } });
            Assert.Equal("13.5", Db.Scalar("select price::text from ud_eStoreProduct where guid = @g", "g", product));
        }

        [Fact]
        public void ProductEditOpensWhenItsCategoryWasDeleted()
        {
            int category = Db.Category(1, Db.Unique("cat")), deleted = Db.Category(1, Db.Unique("cat"));
            string[] names = { Db.Unique("prod"), Db.Unique("prod") };
            // The first product lists only the category about to be deleted. The second lists both
            // categories in its categoriesid value, separated by ';'.
            Guid[] products = { Db.Product(Db.StoreGuid, deleted, names[0], 5m),
                Db.Product(Db.StoreGuid, category, names[1], 5m, "categoriesid", category + ";" + deleted) };
            Db.Scalar("delete from ud_eStoreCategory where categoryid = @c", "c", deleted);
            Browser admin = Browser.Admin();
            // Both products must still open with status 200, with their name filled into an input
            // value.
            for (int i = 0; i < products.Length; i++)
            {
                WebPage page = admin.Get("/eStore/AdminProductEdit.aspx" + Query + "&product=" + products[i]);
                Assert.Equal(System.Net.HttpStatusCode.OK, page.Status);
                Assert.Contains("value=\"" + names[i] + "\"", page.Html);
            }
        }

        [Fact]
        public void ProductGridFiltersByCategoryAndTogglesVisibility()
        {
            int shown = Db.Category(1, Db.Unique("cat")), other = Db.Category(1, Db.Unique("cat"));
            string name = Db.Unique("prod"), otherName = Db.Unique("prod");
            Guid product = Db.Product(Db.StoreGuid, shown, name, 5m);
            Db.Product(Db.StoreGuid, other, otherName, 5m);
            Browser admin = Browser.Admin();
            // Choosing a category in DropDownList1 posts back and filters the grid to that
            // category.
            WebPage page = admin.PostBack(admin.Get("/eStore/AdminProduct.aspx" + Query), "DropDownList1", "",
                new Dictionary<string, string> { { "DropDownList1", shown.ToString() } });
            Assert.Contains(name, page.Html);
            Assert.DoesNotContain(otherName, page.Html);

            // Name picks the first lnkVisible on the page. The filtered category was made for this
            // test and holds only this product, so that first link belongs to it.
            admin.PostBack(page, "lnkVisible");
            Assert.Equal(false, Db.Scalar("select isvisible from ud_eStoreProduct where guid = @g", "g", product));
        }

        [Fact]
        public void DeletedCategoryLeavesItsProductsInTheGrid()
        {
            int category = Db.Category(1, Db.Unique("cat"));
            string name = Db.Unique("prod");
            Db.Product(Db.StoreGuid, category, name, 5m, "sortrank1", -1000000);
            Browser admin = Browser.Admin();
            WebPage page = admin.Get("/eStore/AdminCategoryEdit.aspx" + Query);
            // The same delete button name is used in both posts that follow.
            string delete = page.Name("ibtnDelete");
            // The first click keeps the form's default parent selection and only has to answer
            // with status 200.
            Assert.Equal(System.Net.HttpStatusCode.OK, admin.Post(page, null, new Dictionary<string, string> { { delete + ".x", "1" }, { delete + ".y", "1" } }).Status);
            // This post reuses the original page rather than the response, and now selects the
            // test's category in lbCategoryParent.
            admin.Post(page, null, new Dictionary<string, string> { { "lbCategoryParent", category.ToString() }, { delete + ".x", "1" }, { delete + ".y", "1" } });
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_eStoreCategory where categoryid = @c", "c", category));
            // Once the category is gone, its product must still be listed on the product grid.
            Assert.Contains(name, admin.Get("/eStore/AdminProduct.aspx" + Query).Html);
        }

        [Fact]
        public void DashboardShowsTheLinksItsSettingsAllow()
        {
            Browser admin = Browser.Admin();
            string html = admin.Get("/eStore/AdminDashboard.aspx" + Query).Html;
            foreach (string link in new[] { "/eStore/AdminCategoryEdit.aspx", "/eStore/AdminProduct.aspx", "/eStore/AdminPointDiscount.aspx",
                "/eStore/AdminResetPoint.aspx", "/eStore/AdminOrderHistory.aspx", "/estore/banklist.aspx", "/eStore/AdminSalesSummary.aspx" })
            {
                Assert.Contains(link, html);
            }
            // The links carry the page and module query, with & written as &amp; in the HTML.
            Assert.Contains("AdminProduct.aspx?pageid=9&amp;mid=1", html);

            // Turning ShowReportsSetting off for module 1 must remove the sales summary link.
            const string setting = "update mp_modulesettings set settingvalue = @v where moduleid = 1 and settingname = 'ShowReportsSetting'";
            Db.Scalar(setting, "v", "false");
            try
            {
                Assert.DoesNotContain("AdminSalesSummary.aspx", admin.Get("/eStore/AdminDashboard.aspx" + Query).Html);
            }
            finally
            {
                // The setting is put back even when the assertion fails, because the link test
                // above expects the sales summary link.
                Db.Scalar(setting, "v", "true");
            }
        }

        [Fact]
        public void CustomerIsDeniedTheCatalogueAdminPages()
        {
            Browser customer = Browser.Customer();
            foreach (string page in new[] { "AdminDashboard", "AdminCategoryEdit", "AdminProduct", "AdminProductEdit" })
            {
                // A customer asking for any of these pages ends up at AccessDenied.aspx after the
                // redirects are followed.
                Assert.EndsWith("/AccessDenied.aspx", customer.Get("/eStore/" + page + ".aspx" + Query).Url.AbsolutePath);
            }
        }

        [Fact]
        public void ProductWithoutANameIsNotSaved()
        {
            // The marker is stored as meta keywords so the assertion can look for a product that
            // has no name.
            string marker = Db.Unique("kw");
            Db.Category(1, Db.Unique("cat"));
            Browser admin = Browser.Admin();
            WebPage page = admin.Post(admin.Get("/eStore/AdminProductEdit.aspx" + Query + "&product="), "btnSave",
                new Dictionary<string, string> { { "txtName", "" }, { "txtPrice", "5" }, { "txtMetaKeywords", marker } });
            // The page shows the validation message as a list item and keeps the product out of
            // the database.
            Assert.Contains("<li>Product name is required.</li>", page.Html);
            Assert.Equal(0L, Db.Scalar("select count(*) from ud_eStoreProduct where metakeywords = @k", "k", marker));
        }
    }
}

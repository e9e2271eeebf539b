/*
 * Serves the shop's pages with shared helpers. It resolves the current store from the "mid" query
 * value, finds or creates the shopper's cart and keeps its Guid in a per-store cookie, sorts and
 * pages product lists, and writes the HTML for product blocks, the breadcrumb trail and the
 * property filters. The filter state travels in the "property" query value as
 * "guid|value|guid|value": Pairs parses it, BindFilterCategory appends one pair per offered value,
 * and BindBreadcrumb shortens it or drops a pair. Several helpers read HttpContext.Current, so
 * they only work during a request.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using eStore.Business;
using eStore.UI;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using Resources;
using ud_Utilities;

namespace eStore.Helpers
{
    public static class StoreHelper
    {
        /// <summary>The amount in the currency's format; text that is no number is returned as it is.</summary>
        public static string FormatPrice(this string price, CultureInfo currencyCulture)
        {
            decimal amount;
            // Parsing uses the current culture and formatting uses currencyCulture. Example:
            // "12.5" with en-US for both gives "$12.50", while "call" fails to parse and comes
            // back unchanged.
            return decimal.TryParse(price, NumberStyles.Number, CultureInfo.CurrentCulture, out amount)
                ? amount.ToString("C", currencyCulture) : price;
        }

        /// <summary>The store of the request's module (query "mid"), or null when it has none.</summary>
        public static Store GetStore()
        {
            SiteSettings siteSettings = CacheHelper.GetCurrentSiteSettings();
            // -1 is the fallback value; when it comes back, no store is looked up.
            int moduleId = WebUtils.ParseInt32FromQueryString("mid", -1);
            if (siteSettings == null || moduleId == -1) return null;
            Store store = new Store(siteSettings.SiteGuid, moduleId);
            // The Store constructor leaves Guid empty when no row matches, so an empty Guid marks
            // a missing store.
            return store.Guid == Guid.Empty ? null : store;
        }

        private static string CartCookieName(Guid storeGuid)
        {
            // The "N" format writes the Guid as 32 hex digits with no hyphens, which gives each
            // store its own cookie name.
            return "estorecart" + storeGuid.ToString("N");
        }

        public static bool UserHasCartCookie(Guid storeGuid)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[CartCookieName(storeGuid)];
            Guid cartGuid;
            // Only checks that the cookie holds a Guid; whether that cart still exists is not
            // looked up.
            return cookie != null && Guid.TryParse(cookie.Value, out cartGuid);
        }

        /// <summary>
        /// The shopper's cart in the store: the one the cookie names, else the signed-in user's
        /// latest, else a new one. The cookie then names it.
        /// </summary>
        public static Cart GetCart(Store store)
        {
            HttpContext context = HttpContext.Current;
            HttpCookie cookie = context.Request.Cookies[CartCookieName(store.Guid)];
            SiteUser user = context.Request.IsAuthenticated ? SiteUtils.GetCurrentSiteUser() : null;
            Guid? userGuid = user == null ? (Guid?)null : user.UserGuid;
            Guid cartGuid;
            // A cookie without a valid Guid counts as having no cart.
            ud_eStoreCart cart = cookie != null && Guid.TryParse(cookie.Value, out cartGuid) ? new eStoreDB().GetCart(cartGuid) : null;
            // The cookie's cart is kept only if it belongs to this store. Otherwise a signed-in
            // user falls back to their newest cart in this store, and an anonymous shopper gets
            // none.
            if (cart == null || cart.StoreGuid != store.Guid)
            {
                cart = userGuid == null ? null : Db.One<ud_eStoreCart>("select * from ud_eStoreCart where storeguid = @store"
                    + " and userguid = @user order by created desc limit 1", "store", store.Guid, "user", userGuid);
            }
            if (cart == null)
            {
                // A new cart is stored with a UTC time and with the user's Guid when signed in, so
                // the user fallback above can find it on a later visit.
                cart = new ud_eStoreCart { CartGuid = Guid.NewGuid(), StoreGuid = store.Guid, UserGuid = userGuid, Created = DateTime.UtcNow };
                Db.Execute("insert into ud_eStoreCart (cartguid, storeguid, userguid, created) values (@cart, @store, @user, @created)",
                    "cart", cart.CartGuid, "store", cart.StoreGuid, "user", cart.UserGuid, "created", cart.Created);
            }
            // The cookie is written on every call, so it always names the cart just chosen. Path
            // "/" sends it to every page of the site, and with no Expires it lasts only for the
            // browser session.
            context.Response.Cookies.Set(new HttpCookie(CartCookieName(store.Guid), cart.CartGuid.ToString()) { Path = "/" });
            return new Cart(cart.CartGuid);
        }

        public static string GetOrderStatusName(Guid statusGuid)
        {
            if (statusGuid == OrderStatus.OrderStatusReceivedGuid) return eStoreResources.OrderStatusReceived;
            if (statusGuid == OrderStatus.OrderStatusFulfillableGuid) return eStoreResources.OrderStatusFulfillable;
            if (statusGuid == OrderStatus.OrderStatusFulfilledGuid) return eStoreResources.OrderStatusFulfilled;
            if (statusGuid == OrderStatus.OrderStatusCancelledGuid) return eStoreResources.OrderStatusCancelled;
            // Any Guid outside the four known statuses, Guid.Empty included, gets the None text.
            return eStoreResources.OrderStatusNone;
        }

        /// <summary>Gives the property's value oldValue the text newValue in every product of the module.</summary>
        public static void UpdatePropertyValueDuplicate(int moduleId, Guid propertyGuid, string oldValue, string newValue)
        {
            var values = new DBPropertyValue();
            // Only the matches from moduleId are passed on, so the same value in other modules is
            // left alone.
            values.UpdateCountByValue(values.GetAllByValue(propertyGuid, oldValue).Where(v => v.ModuleID == moduleId).ToList(), newValue);
        }

        /// <summary>Sorts by one of the values the lists offer (priceasc ... available); others keep the order.</summary>
        public static List<ud_eStoreProduct> ApplySearch(List<ud_eStoreProduct> products, string sortValue)
        {
            // OrderBy is stable, so products with equal keys keep their incoming order. A null
            // Price sorts before every number when ascending and after every number when
            // descending.
            switch (sortValue)
            {
                case "priceasc": return products.OrderBy(p => p.Price).ToList();
                case "pricedesc": return products.OrderByDescending(p => p.Price).ToList();
                case "nameasc": return products.OrderBy(p => p.Name).ToList();
                case "namedesc": return products.OrderByDescending(p => p.Name).ToList();
                case "viewmost": return products.OrderByDescending(p => p.ViewCount).ToList();
                // Available first: the largest MaxPerOrder first.
                case "available": return products.OrderByDescending(p => p.MaxPerOrder).ToList();
                // Hands back the same list instance, while every other case returns a new list.
                default: return products;
            }
        }

        public static List<ud_eStoreProduct> GetPageByListProduct(List<ud_eStoreProduct> products, int pageNumber, int pageSize)
        {
            return new eStoreDB().GetPageByListProduct(products, pageNumber, pageSize);
        }

        private static string ListUrl(int pageId, int moduleId, int categoryId)
        {
            // catid picks the category on ProductList.aspx; callers append "&property=" to carry
            // filters.
            return WebUtils.GetSiteRoot() + "/eStore/ProductList.aspx?pageid=" + pageId + "&mid=" + moduleId + "&catid=" + categoryId;
        }

        private static string ImageUrl(string imageFile)
        {
            string folder = ConfigurationManager.AppSettings["eStoreImagesFolder"];
            // The disk is checked for each image, and a blank or missing file shows no-image.jpg
            // instead. The eStoreImagesFolder setting is joined straight to the file name, so it
            // must end with a slash.
            if (string.IsNullOrEmpty(imageFile) || !File.Exists(HttpContext.Current.Server.MapPath("~/" + folder + imageFile)))
            {
                imageFile = "no-image.jpg";
            }
            return WebUtils.GetSiteRoot() + "/" + folder + imageFile;
        }

        /// <summary>
        /// The products as "productitem" blocks: name, image, description, price, detail and
        /// add-to-cart links, each shown as the module's settings say.
        /// </summary>
        public static string PopulateProductList(List<ud_eStoreProduct> products, int pageId, int moduleId)
        {
            var config = new eStoreConfiguration(ModuleSettings.GetModuleSettings(moduleId));
            var html = new StringBuilder();
            foreach (ud_eStoreProduct product in products)
            {
                string url = WebUtils.GetSiteRoot() + product.Url + "#a";
                // Built once so it can go above or below the image as ShowNameBelowImageSetting
                // decides.
                string name = "<div class='name'><a href='" + url + "'>" + HttpUtility.HtmlEncode(product.Name) + "</a></div>";
                html.Append("<div class='productitem'>");
                if (!config.ShowNameBelowImageSetting) html.Append(name);
                if (config.ShowImageSetting)
                {
                    html.Append("<div class='imagewrapper'><a href='" + url + "'><img src='" + ImageUrl(product.ImageUrl)
                        + "' alt='" + HttpUtility.HtmlAttributeEncode(product.Name) + "' /></a></div>");
                }
                if (config.ShowNameBelowImageSetting) html.Append(name);
                html.Append("<div class='infowrapper'>");
                if (config.ShowDescriptionSetting)
                {
                    // Tags are stripped by regex before the text is cut, so the length limit
                    // counts visible text and no tag is cut in half; a null description gives an
                    // empty block.
                    string text = Regex.Replace(product.Description ?? string.Empty, "<[^>]*>", string.Empty);
                    html.Append("<div class='description'>" + Utilities.CutString(text, config.DescriptionLengthSetting, "...") + "</div>");
                }
                if (config.ShowPriceSetting)
                {
                    string label = config.ShowPriceLabelSetting
                        ? "<span class='label'>" + (string.IsNullOrEmpty(config.PriceLabelSetting) ? eStoreResources.ProductPriceLabel : config.PriceLabelSetting) + "</span> "
                        : string.Empty;
                    // A null or zero price shows the CallBack text instead of an amount. Example:
                    // a Price of 12.5 becomes "12.5" through ToString, and FormatPrice then writes
                    // it in the current culture's currency form.
                    html.Append("<div class='price'>" + label + (product.Price > 0
                        ? product.Price.ToString().FormatPrice(CultureInfo.CurrentCulture) : eStoreResources.CallBack) + "</div>");
                }
                if (config.ShowDetailLinkSetting)
                {
                    html.Append("<div class='detail'><a href='" + url + "'>" + eStoreResources.ProductDetailLink + "</a></div>");
                }
                if (config.ShowAddCartLinkSetting)
                {
                    html.Append("<div class='cartadd'><a href='" + WebUtils.GetSiteRoot() + "/eStore/CartAdd.aspx?Product=" + product.Guid
                        + "&pageid=" + pageId + "&mid=" + moduleId + "'>" + eStoreResources.AddToCartLink + "</a></div>");
                }
                html.Append("</div></div>");
            }
            return html.ToString();
        }

        /// <summary>The name/value pairs of "name|value|name|value"; an odd last item is dropped.</summary>
        private static List<KeyValuePair<string, string>> Pairs(string strArrProperty)
        {
            // Example: "g1|Red|g2" splits into three items and gives only (g1, Red), dropping g2;
            // null or empty text gives no pairs.
            string[] items = (strArrProperty ?? string.Empty).Split('|');
            var pairs = new List<KeyValuePair<string, string>>();
            for (int i = 0; i + 1 < items.Length; i += 2)
            {
                pairs.Add(new KeyValuePair<string, string>(items[i], items[i + 1]));
            }
            return pairs;
        }

        private static string Join(IEnumerable<KeyValuePair<string, string>> pairs)
        {
            // Undoes Pairs for well-formed input, so pairs can be added or removed and then
            // written back into the URL.
            return string.Join("|", pairs.Select(p => p.Key + "|" + p.Value));
        }

        /// <summary>
        /// The trail: the store page, the category's ancestors and the category, then one crumb per
        /// property filter (linking to the list filtered up to it) with an "x" link that drops it.
        /// </summary>
        public static string BindBreadcrumb(int pageId, int moduleId, int categoryId, string strArrProperty)
        {
            var page = new PageSettings(CacheHelper.GetCurrentSiteSettings().SiteId, pageId);
            var html = new StringBuilder("<a class='bread breadhome' href='" + WebUtils.GetSiteRoot() + page.Url.Replace("~", string.Empty)
                + "'>" + HttpUtility.HtmlEncode(page.PageName) + "</a>");
            var db = new eStoreDB();
            var trail = new List<ud_eStoreCategory>();
            // Walks up by ParentID, inserting at the front so the root ends up first. The walk
            // stops when a lookup gives null, which happens at once for an unknown categoryId.
            for (ud_eStoreCategory category = db.GeteStoreCategoryByCatID(categoryId); category != null;
                category = db.GeteStoreCategoryByCatID(category.ParentID))
            {
                trail.Insert(0, category);
            }
            foreach (ud_eStoreCategory category in trail)
            {
                html.Append(" >> <a class='bread' href='" + ListUrl(pageId, moduleId, category.CategoryID) + "'>"
                    + HttpUtility.HtmlEncode(category.Name) + "</a>");
            }
            List<KeyValuePair<string, string>> pairs = Pairs(strArrProperty);
            var properties = new DBProperty();
            // Every filter link keeps the current category and replaces the whole property value.
            string listUrl = ListUrl(pageId, moduleId, categoryId) + "&property=";
            for (int i = 0; i < pairs.Count; i++)
            {
                Guid propertyGuid;
                // A key that is no Guid, or that names no known property, is shown as it stands.
                ud_eStoreProperty property = Guid.TryParse(pairs[i].Key, out propertyGuid) ? properties.GetOne(propertyGuid) : null;
                string text = HttpUtility.HtmlEncode((property == null ? pairs[i].Key : property.Property) + ": " + pairs[i].Value);
                // The x link keeps every pair but this one. Example: with A, B and C filtered, the
                // x on B links to A|C.
                string remove = HttpUtility.HtmlAttributeEncode(listUrl + HttpUtility.UrlEncode(Join(pairs.Where((p, j) => j != i))));
                // The last crumb is the current filter and gets no href. Earlier crumbs link to
                // the list filtered up to and including themselves, so B links to A|B.
                html.Append(i == pairs.Count - 1
                    ? " >> <a class='unselectedcrumb'>" + text + "</a>"
                    : " >> <a class='selectedcrumb' href='" + HttpUtility.HtmlAttributeEncode(listUrl + HttpUtility.UrlEncode(Join(pairs.Take(i + 1))))
                        + "'>" + text + "</a>");
                html.Append("<sup> (<a class='selectedcrumb' href='" + remove + "'>x</a>) </sup>");
            }
            return html.ToString();
        }

        /// <summary>
        /// For each searchable property of the category not filtered yet, the values the listed
        /// products have, with their counts, as links carrying property="guid|value" (five shown,
        /// the rest in a "morefilter" list behind a "filtertrigger").
        /// </summary>
        public static string BindFilterCategory(Guid storeGuid, int pageId, int moduleId, int categoryId, string strArrProperty)
        {
            var db = new eStoreDB();
            List<KeyValuePair<string, string>> pairs = Pairs(strArrProperty);
            int total;
            // With filters, the products are those that match every pair; with none, they are the
            // whole category subtree. Either way the counts match what the list shows.
            List<ud_eStoreProduct> products = pairs.Count > 0
                ? db.GetAllProductByPropertyValue(storeGuid, categoryId, pairs.ToDictionary(p => p.Key, p => p.Value))
                : db.GeteStoreProductByCatID(storeGuid, categoryId, out total);
            // Empty values are skipped. Sorting by value here makes each property's groups come
            // out alphabetically, since GroupBy keeps the order in which keys first appear. With
            // no products, any() over the empty array finds no values, so no groups are written.
            List<ud_eStorePropertyValue> values = Db.Query<ud_eStorePropertyValue>("select * from ud_eStorePropertyValue"
                + " where productguid = any(@products) and propertyvalue <> '' order by propertyvalue",
                "products", products.Select(p => p.Guid).ToArray());
            string listUrl = ListUrl(pageId, moduleId, categoryId) + "&property=";
            var html = new StringBuilder();
            foreach (ud_eStoreProperty property in new DBProperty().GetAllByCategoryID(categoryId))
            {
                // A property already in the filter is skipped, compared ignoring case because
                // Guid.ToString gives lowercase while the key from the URL may not be; properties
                // that aren't searchable are skipped too.
                if (!property.IsSearchable || pairs.Any(p => string.Equals(p.Key, property.Guid.ToString(), StringComparison.OrdinalIgnoreCase))) continue;
                var counts = values.Where(v => v.PropertyGuid == property.Guid).GroupBy(v => v.PropertyValue).ToList();
                // A property for which none of the listed products has a value gets no group.
                if (counts.Count == 0) continue;
                html.Append("<div class='filtergroup'><div class='filtername'>" + HttpUtility.HtmlEncode(property.Property) + "</div><ul>");
                for (int i = 0; i < counts.Count; i++)
                {
                    // At the sixth value the visible list closes and a list with the morefilter
                    // and hideme classes opens, so the first five stay in the first list.
                    if (i == 5) html.Append("</ul><ul class='morefilter hideme'>");
                    string pair = property.Guid + "|" + counts[i].Key;
                    // The link adds this pair to those already chosen. Example: with the filter
                    // g1|Red, the value XL of g2 links to g1|Red|g2|XL, URL-encoded.
                    string link = listUrl + HttpUtility.UrlEncode(pairs.Count > 0 ? Join(pairs) + "|" + pair : pair);
                    // The count is the number of value rows with this text among the listed
                    // products.
                    html.Append("<li><a href='" + HttpUtility.HtmlAttributeEncode(link) + "' property='" + HttpUtility.HtmlAttributeEncode(pair)
                        + "'>" + HttpUtility.HtmlEncode(counts[i].Key) + "</a> <span class='count'>(" + counts[i].Count() + ")</span></li>");
                }
                html.Append("</ul>");
                if (counts.Count > 5) html.Append("<a class='filtertrigger'>" + eStoreResources.MoreFilter + "...</a>");
                html.Append("</div>");
            }
            return html.ToString();
        }
    }
}

/*
 * Renders a strip of recently viewed products. OnInit turns off view state and hooks Page_Load,
 * which calls PopulateRecentList on every request. That method reads a cookie scoped to the site
 * root that holds space-separated product GUIDs. It looks up each product through eStoreDB and
 * builds one HTML block per product found, with a detail link, an image and a formatted price. The
 * markup, closed by a clearing div, is appended to the ltrRecent literal.
 */
using System;
using System.Configuration;

namespace eStore.UI
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.IO;

    using eStore.Business;
    using eStore.Helpers;

    using mojoPortal.Web;
    using mojoPortal.Web.Framework;

    using System.Text;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    public partial class ProductRecently : SiteModuleControl
    {
        /// <summary>
        /// Receives the generated markup; PopulateRecentList appends to its existing Text rather
        /// than replacing it.
        /// </summary>
        protected Literal ltrRecent;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            EnableViewState = false;
            this.Load += new System.EventHandler(this.Page_Load);
        }

        #region Event Handlers
        /// <summary>
        /// Built on every request, postbacks too, since view state is off (see OnInit).
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {

            PopulateRecentList();

        }
        #endregion
        #region Methods
        /// <summary>
        /// Display latest products.
        /// </summary>
        private void PopulateRecentList()
        {
            CultureInfo currencyCulture = CultureInfo.CurrentCulture;
            eStoreDB repository = new eStoreDB();


            // The key is prefixed with SiteRoot, so each site root reads its own cookie. A null or
            // empty value returns before ltrRecent is touched, so not even the clearing div is
            // written.
            string key = SiteRoot + "RecentProductList";
            string value = CookieHelper.GetCookieValue(key);
            if (value == null) value = string.Empty;
            if (value == string.Empty) return;
            // One trailing space is dropped so Split yields no final empty entry: "A B " becomes
            // "A B", which splits into A and B. Other empty or malformed entries fail
            // Guid.TryParse and are skipped.
            if (value[value.Length - 1] == ' ') { value = value.Remove(value.Length - 1); }

            List<string> arrProduct = (value.Split(' ')).ToList<string>();
            StringBuilder html = new StringBuilder();

            // Products render in cookie order with one database lookup each. A repeated GUID
            // renders twice, and an ID with no product is skipped.
            foreach (string item in arrProduct)
            {
                Guid pId;
                if (!Guid.TryParse(item, out pId)) continue;

                var product = repository.ProductGetOne(pId);
                if (product == null) continue;

                // Every tilde is removed, so "~/shop/x" becomes "/shop/x"; SiteRoot is prefixed
                // when the URL is encoded below.
                string detailUrl = product.Url.Contains("~") ? product.Url.Replace("~", string.Empty) : product.Url;

                //image link
                string imageLink = string.Empty;
                // With no ImageUrl the link stays empty and the img gets an empty src. Otherwise
                // the physical path, with slashes turned to backslashes, is checked, and a missing
                // file switches the link to no-image.jpg in the same images folder.
                if (!string.IsNullOrEmpty(product.ImageUrl))
                {
                    imageLink = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;
                    string _physicalImageUrl = Request.PhysicalApplicationPath + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;

                    _physicalImageUrl = _physicalImageUrl.Replace("/", "\\");
                    //check physical path
                    if (!File.Exists(_physicalImageUrl))
                    {
                        imageLink = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                    }
                }

                //price
                // A null or non-positive price shows the CallBack text instead of an amount.
                var price = product.Price != null && product.Price > 0 ? StoreHelper.FormatPrice(product.Price.ToString(), currencyCulture) : Resources.eStoreResources.CallBack;
                string priceLabel = "<span class='settinglabel'>" + Resources.eStoreResources.ProductPrice + " </span>" + price;

                // Name, URL and image link are HTML-encoded because they go into single-quoted
                // attributes and text. priceLabel is inserted raw, since it carries span markup.
                string encodedName = HttpUtility.HtmlEncode(product.Name);
                string encodedDetailUrl = HttpUtility.HtmlEncode(SiteRoot + detailUrl);
                string encodedImageLink = HttpUtility.HtmlEncode(imageLink);


                html.Append("<div class='item'>" +
                                "<div class='imagewrapper'>" +
                                    "<a href='" + encodedDetailUrl + "'>" +
                                        "<img title='" + encodedName + "' src='" + encodedImageLink + "' />" +
                                    "</a>" +
                                "</div>" +
                            
                                "<div class='name'>" +
                                    "<a title='" + encodedName + "' href='" + encodedDetailUrl + "'>" + encodedName + "</a>" +
                                "</div>" +
                                "<div class='price'>" +
                                    "<span class='discountprice'>" + priceLabel + "</span>" +
                                "</div>" +
                            "</div>");

            }

            html.Append("<div class='cleared'></div>");

            ltrRecent.Text += html.ToString();

        }


        #endregion
    }
}

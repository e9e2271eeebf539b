/*
 * Renders a store product detail page with its price, stock status, images, properties and related
 * products. OnInit first reads the query string and module settings and picks the side panels.
 * Page_Load then checks view permission, loads the store, product, price and property definitions,
 * and redirects if the store is missing or closed. On the first request PopulateControls fills the
 * page, binds the other-category links, similar products, positioned property values and gallery,
 * and SetupScript registers the tab and image-swap script. LoadParams, LoadPanels, LoadSettings
 * and PopulateLabels set the shared fields (product, store, config, mode, path) that the later
 * binding methods read, so this call order matters. A postback from the similar-products pager
 * rebinds only that list.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using eStore.Business;
using eStore.Helpers;
using log4net;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using ud_Utilities;

#endregion

namespace eStore.UI
{
    public partial class ProductDetailPage : mojoBasePage
    {
        #region Member Values

        /// <summary>
        /// Stays -1 when the query string lacks "pageid" or "mid", because LoadParams passes the
        /// current value as the parser's fallback. moduleId also selects module settings, property
        /// definitions and script keys.
        /// </summary>
        private int pageId = -1;
        private int moduleId = -1;
        /// <summary>
        /// Guid.Empty means no product was requested, so LoadSettings leaves product null and
        /// PopulateControls, PopulateLabels and SetupScript return early.
        /// </summary>
        private Guid productGuid = Guid.Empty;

        //Use to indicate if the current product has different variants
        protected bool productHasMoreThanOneProduct = true;

        /// <summary>
        /// Reset to the current culture in LoadSettings; every formatted price on the page uses it.
        /// </summary>
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Built in LoadSettings from the site id; protected so the page markup can read it.
        /// </summary>
        protected string teaserFileBaseUrl = string.Empty;
        /// <summary>
        /// Replaced in LoadPanels by a configuration built from this module's settings. This
        /// default instance is only in use before OnInit runs.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        /// <summary>
        /// The value "m" selects the mobile layout: no side panels, a "mobile" body class and
        /// viewport meta tag, cleared navigation, and product links that carry "?m=m".
        /// </summary>
        private string mode = string.Empty;
        private readonly DBProductImage dbProductImage = new DBProductImage();

        /// <summary>
        /// Filled in LoadSettings only when a store and product guid exist. Otherwise it stays
        /// empty and BindProperties places no values.
        /// </summary>
        private List<ud_eStoreProperty> listProperties = new List<ud_eStoreProperty>();
        /// <summary>
        /// Filled by BindProductImages during PopulateControls. SetupScript runs afterwards and
        /// reads Count to decide whether to emit the gallery-swap script.
        /// </summary>
        private List<ud_eStoreProductImage> listProductImages = new List<ud_eStoreProductImage>();
        private readonly DBPropertyValue repositoryPropertyValues = new DBPropertyValue();
        private readonly DBProperty repositoryProperty = new DBProperty();
        private readonly eStoreDB repository = new eStoreDB();
        /// <summary>
        /// Read once per page instance from appSettings. It is the folder prefix for the edit
        /// pencil icon.
        /// </summary>
        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];

        /// <summary>
        /// Null when StoreHelper finds no store. Page_Load stops before any population in that
        /// case.
        /// </summary>
        private Store store;
        private Product product;
        /// <summary>
        /// Copied from product.Price in LoadSettings. Zero or less shows the call-back text instead
        /// of a price.
        /// </summary>
        private decimal productPrice;
        /// <summary>
        /// Base URL of the store image folder, set in PopulateLabels. The thumbnail helpers prefix
        /// it to every image file they render.
        /// </summary>
        protected string path;
        private SiteUser siteUser;
        /// <summary>
        /// Whether the current user can edit this module. It controls the edit link's visibility.
        /// </summary>
        private bool isEditable;

        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            // The pager's current index and the labels filled on the first request must survive
            // postbacks, because PopulateControls does not run again then.
            Page.EnableViewState = true;

            #region For Security

            //Check for security
            if (!UserCanViewPage(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            #endregion

            //load settings and data
            LoadSettings();

            // A missing or closed store sets up a redirect to the current page URL and returns, so
            // no label, control or script is populated.
            if (store == null || store.IsClosed)
            {
                WebUtils.SetupRedirect(this, SiteUtils.GetCurrentPageUrl());

                return;
            }

            // These two run on postbacks too, so path, link texts and the stylesheet exist before
            // cpSimilar_Command rebinds the similar list.
            SetupCss();
            PopulateLabels();

            // Population and script registration happen only on the first request. SetupScript
            // must follow PopulateControls because it reads listProductImages, which
            // BindProductImages fills.
            if (!Page.IsPostBack)
            {
                PopulateControls();

                // Script to run server-side event
                SetupScript();
            }
        }

        /// <summary>
        /// Builds a nested HTML list with one item per category, each holding links to that
        /// category's store products minus excludeProductGuid. Categories whose productTotal comes
        /// back 0 are skipped, and total sums productTotal over the included ones. For example,
        /// categories with 3, 0 and 2 products give two category blocks and total = 5. BindOthers
        /// hides the panel when total is 0.
        /// </summary>
        public string populateItemOthers(out int total, Guid excludeProductGuid)
        {
            total = 0;
            int categoryTotal;
            var allcategories = repository.GeteStoreProductCategoriesTab(out categoryTotal);

            var myString = new StringBuilder();
            var count = 0;
            var productTotal = 0;
            foreach (var item in allcategories)
            {
                var ten = "<span class='nametab'>" + item.Name + "</span>";
                // productTotal is passed by reference, and the repository call sets it for this
                // category before the check below reads it.
                var listproductsforitem = repository.GeteStoreProduct(store.Guid, item.CategoryID, ref productTotal, excludeProductGuid);
                if (productTotal != 0)
                {
                    myString.Append("<li class='categoriesname'>" + ten);
                    myString.Append("<ul>");
                    foreach (var pro in listproductsforitem)
                    {
                        var name = Utilities.CutString(pro.Name, 1000, string.Empty);
                        // "#a" makes the browser jump to the anchor named "a" that
                        // PopulateControls puts in the title header.
                        var url = SiteRoot + pro.Url + "#a";

                        myString.Append("<li>");
                        myString.Append("<a href='" + url + "'>" + name + "</a>");
                        myString.Append("</li>");
                    }
                    myString.Append("</ul>");
                    myString.Append("</li>");
                    total += productTotal;
                }
                count++;
            }
            return myString.ToString();
        }

        /// <summary>
        /// Fills every first-request control from product and config, updates the recent-products
        /// cookie, counts a view, and then binds related lists, properties and the gallery.
        /// </summary>
        private void PopulateControls()
        {
            if (product == null) return;

            // A hidden product never shows the add-to-cart link. Users who cannot edit the module
            // stop here with an otherwise empty page, while editors still see all of it.
            if (!product.IsVisible)
            {
                lnkAddToCart.Visible = false;
                if (!UserCanEditModule(moduleId))
                {
                    return;
                }
            }

            if (mode == "m")
            {
                AddClassToBody("mobile");

                if (Master != null)
                {
                    // The viewport meta tag goes into the master page's MetaContent control so
                    // that it renders in the page head.
                    var mp = Master.FindControl("MetaContent") as MetaContent;
                    if (mp != null)
                    {
                        var ltr = new Literal
                                      {
                                          Text =
                                              "<meta name=\"viewport\" content=\"width=device-width; initial-scale=1.0; maximum-scale=1.0; user-scalable=0;\"  />"
                                      };
                        mp.Controls.Add(ltr);
                    }
                }

                ltrNavi.Text = "";
            }

            // The anchor named "a" is the target of the "#a" links built in populateItemOthers.
            TitleControl.Header = "<a href='#' name='a'>" + Utilities.CutString(product.Name, 1000, string.Empty) +
                                  "</a>";

            //Product price
            var productPriceString = productPrice > 0
                                         ? StoreHelper.FormatPrice(productPrice.ToString(), currencyCulture)
                                         : Resources.eStoreResources.CallBack;
            // This is the default price markup. The point-system branch below may replace it with
            // the original and discounted prices.
            ltrPrice.Text = "<span class='discountprice'>" + productPriceString + "</span>";

            //Point System
            if (config.UsePointSystem)
            {
                //Current point
                ltrCurrentPoint.Text = Resources.eStoreResources.ProductPoint + ": " + (int) productPrice / 10000;

                //User Point
                if (siteUser != null) //have login
                {
                    var point = repository.PointGetOne(siteUser.UserId);
                    if (point != null)
                    {
                        ltrUserPoint.Text = Resources.eStoreResources.UserPoint + ": " + point.Point;

                        //User Discount
                        var discount = repository.PointDiscountGetOne(point.Point);
                        if (discount != null)
                        {
                            ltrUserRank.Text = Resources.eStoreResources.Rank + ": " + discount.Rank;
                            ltrUserDiscount.Text = Resources.eStoreResources.DiscountRateLabel + ": " +
                                                   discount.DiscountRate + "%";
                            // Example: price 200,000 at rate 5 gives 200,000 - 5*200,000/100 =
                            // 190,000. The original price goes in the realprice span and the
                            // discounted price in the discountprice span. For prices of 0 or less
                            // the call-back text stays.
                            var price = productPrice - ((decimal) discount.DiscountRate)*productPrice/100;
                            if (productPrice > 0)
                                ltrPrice.Text = "<span class='realprice'>" +
                                                StoreHelper.FormatPrice(productPrice.ToString(), currencyCulture) +
                                                "</span>" +
                                                "<span class='discountprice'>" +
                                                StoreHelper.FormatPrice(price.ToString(), currencyCulture) + "</span>";
                        }
                        else
                        {
                            // The user has points but no discount tier matches them, so the rank
                            // and discount rows are hidden.
                            pnlUserRank.Visible = false;
                            pnlUserDiscount.Visible = false;
                        }
                    }
                }
                else
                {
                    // Anonymous visitors have no point balance, so only the product's own points
                    // remain visible.
                    pnlUserPoint.Visible = false;
                }

            }


            lblName.Text = product.Name;

            // MaxPerOrder -1 always shows available. Other values of 0 or less show not available,
            // 1 to 3 show nearly not available with the count (for example "(2)"), and 4 or more
            // show available.
            lblStatus.Text = product.MaxPerOrder <= 0 && product.MaxPerOrder != -1
                                 ? "<span class='realprice'>" + Resources.eStoreResources.ProductStatusNotAvailable +
                                   "</span>"
                                 : product.MaxPerOrder <= 3 && product.MaxPerOrder != -1
                                       ? "<span class='realprice rstextdecoration'>" +
                                         Resources.eStoreResources.ProductStatusNearlyNotAvailable + " (" +
                                         product.MaxPerOrder + ")" + "</span>"
                                       : Resources.eStoreResources.ProductStatusAvailable;

            // Both the inline image and the dialog image start at the placeholder and are replaced
            // only when the product has an image URL.
            string imgUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                            "no-image.jpg";
            imgProductDialog.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                                        "no-image.jpg";
            if (!string.IsNullOrEmpty(product.ImageUrl))
            {
                imgUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                         Utilities.GetRealImageUrl(product.ImageUrl);
                imgProductDialog.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                                            Utilities.GetRealImageUrl(product.ImageUrl);

                // The physical path uses backslashes so File.Exists can check it on the server's
                // disk. If the resolved file is missing, the raw ImageUrl is used instead.
                var imagelocation = (Request.PhysicalApplicationPath + ConfigurationManager.AppSettings["eStoreImagesFolder"] + Utilities.GetRealImageUrl(product.ImageUrl));
                imagelocation = imagelocation.Replace("/", "\\");
                if (!File.Exists(imagelocation))
                {
                    imgUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;
                    imgProductDialog.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + product.ImageUrl;
                }

                // This second check removes every "_t" from the resolved path. If that file is
                // missing, both images fall back to the placeholder whatever the first check
                // decided.
                if (!File.Exists(imagelocation.Replace("_t", string.Empty)))
                {
                    imgUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                    imgProductDialog.ImageUrl = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                }

                
                pnlProductDialog.Attributes["title"] = product.Name;
            }
            // The main image links back to the product's own URL.
            litimage.Text = "<a href='" + SiteRoot + product.Url + "'><img src='" + imgUrl + "'/></a>";

            //Get and Set Recent Products
            var cookieName = SiteRoot + "RecentProductList";
            // The cookie holds product GUIDs separated by spaces, newest first. An absent cookie
            // reads as an empty string.
            var recentProductsValue = CookieHelper.GetCookieValue(cookieName) ?? string.Empty;

            //If this viewing product has been existed in the cookie -> remove it
            if (recentProductsValue.Contains(product.Guid.ToString()))
            {
                // The GUID is removed together with its trailing space first, and then on its own,
                // which covers the case where it is the last entry.
                recentProductsValue = recentProductsValue.Replace(product.Guid + " ", string.Empty)
                                                         .Replace(product.Guid.ToString(), string.Empty);
            }

            if (recentProductsValue == string.Empty) //New cookie
                CookieHelper.SetCookie(cookieName, product.Guid.ToString());
            else
            {
                // Below 10 entries the current GUID is prepended. Otherwise everything from the
                // last space is cut off first, so a list of 10 unrelated GUIDs stays at 10 after
                // prepending.
                if (recentProductsValue.Split(' ').Count() < 10) //Have existed cookie + the list's smaller than 10
                {
                    //Add the new product
                    CookieHelper.SetCookie(cookieName, product.Guid + " " + recentProductsValue);
                }
                else //Have existed cookie + the list's over 10
                {
                    //Delete the last product
                    recentProductsValue = recentProductsValue.Remove(recentProductsValue.LastIndexOf(' '));

                    //Add the new product
                    CookieHelper.SetCookie(cookieName, product.Guid + " " + recentProductsValue);
                }
            }



            //Additional description
            if (product.Description != string.Empty)
            {
                // A non-empty description fills both the basic-info literal and the description
                // literal. An empty one hides the info tab and its link, which BindProductImages
                // checks later.
                ltrProductBasicInfo.Text = product.Description;
                litdespro.Text = product.Description;
            }
            else
            {
                liInfo.Visible = false;
                tabInfo.Visible = false;
            }

            // Each tab link's href is "#" plus the tab panel's ClientID. The script from
            // SetupScript strips the "#" to find and show the matching div.
            litInfo.Text = "<a href='#" + tabInfo.ClientID + "'>" + Resources.eStoreResources.ProductBasicInfo +
                           "</a>";
            litMoreDetail.Text = "<a href='#" + tabDetail.ClientID + "'>" + Resources.eStoreResources.ProductDetailInfo +
                                 "</a>";
            litImages.Text = "<a href='#" + tabImages.ClientID + "'>" + Resources.eStoreResources.ProductImages + "</a>";

            lblCategory.Text = product.CategoryName;

            ltrPrice.Visible = config.ShowPriceSetting;

            // CartAdd.aspx receives the product GUID and the page and module ids in invariant
            // culture, so the numbers never pick up culture-specific formatting.
            lnkAddToCart.NavigateUrl = SiteRoot + "/eStore/CartAdd.aspx?Product=" + product.Guid + "&pageid=" +
                                       pageId.ToString(CultureInfo.InvariantCulture) + "&mid=" +
                                       moduleId.ToString(CultureInfo.InvariantCulture);

            Rating.Enabled = true;
            Rating.AllowFeedback = false;
            // The rating control is keyed to the product GUID, so ratings belong to this product.
            Rating.ContentGuid = product.Guid;

            MetaDescription = product.MetaDescription;
            MetaKeywordCsv = product.MetaKeywords;
            AdditionalMetaMarkup = product.CompiledMeta;

            // Runs only on first requests, because PopulateControls is skipped on postbacks, so
            // pager clicks do not add views.
            product.IncreaseCountView();

            BindOthers();
            BindSimilar();
            // BindProperties runs before BindProductImages because BindProductImages checks
            // liDetail, which BindProperties may hide, to decide whether to hide the whole
            // fieldset.
            BindProperties();
            BindProductImages();
            SetupCarousel();
        }

        private void SetupCarousel()
        {
            carousel.Start = 1;
            carousel.Offset = 1;
            carousel.Animation = 200;
            carousel.Scroll = 1;
            carousel.Auto = 0;
            carousel.Size = 0;
            carousel.Easing = string.Empty;
            carousel.ItemVisibleInCallback = string.Empty;
            // This name is the prefix of the visibleoutcallbackBeforeAnimation and
            // visibleoutcallbackAfterAnimation functions that SetupScript registers.
            carousel.ItemVisibleOutCallback = "visibleoutcallback";
            carousel.RightToLeft = false;
            carousel.Vertical = false;
        }

        /// <summary>
        /// Shows at most 10 similar products per pager page, sorted by MaxPerOrder in descending
        /// order before paging. It is called on the first request and again from cpSimilar_Command
        /// after the index changes.
        /// </summary>
        private void BindSimilar()
        {
            var list = repository.GeteStoreOtherSimilarProduct(store.Guid, productGuid, product.CategoryID);
            if (list.Count == 0)
            {
                pnlSimilarOthers.Visible = false;
                return;
            }

            var itemCount = list.Count;

            // The pager panel and first/last links appear only when there are more than 10 items.
            var pager = itemCount > 10;
            pnlSimilarPager.Visible = pager;

            // Rounds up to whole pages of 10: 1 item gives 1 page, 10 give 1, 11 give 2 and 25
            // give 3.
            cpSimilar.PageCount = (itemCount - 1)/10 + 1;
            cpSimilar.ShowFirstLast = pager;
            cpSimilar.PageInfoCssClass = "hideme";
            //Sort
            list = list.OrderByDescending(p => p.MaxPerOrder).ToList();
            //Paging
            list = repository.GetPageByListProduct(list, cpSimilar.CurrentIndex, 10);

            rptSimilarOthers.DataSource = list;
            rptSimilarOthers.DataBind();
        }

        /// <summary>
        /// Hides the other-products panel when no category contributed any product. Otherwise it
        /// shows the list HTML from populateItemOthers.
        /// </summary>
        private void BindOthers()
        {
            int total;
            var item = populateItemOthers(out total, productGuid);
            if (total == 0)
            {
                pnlProductOthers.Visible = false;
                return;
            }

            itemtab.Text = item;
        }

        /// <summary>
        /// Loads the gallery images. With none, it hides the image tab and carousel, and it hides
        /// the whole more-info fieldset too if the info and detail tabs are already hidden.
        /// </summary>
        private void BindProductImages()
        {
            listProductImages = dbProductImage.GetAllByProductGuid(product.Guid);
            if (listProductImages.Count == 0)
            {
                liImages.Visible = false;
                tabImages.Visible = false;
                carousel.Visible = false;
                if (!liInfo.Visible && !liDetail.Visible)
                {
                    fieldMoreInfo.Visible = false;
                }
            }
            else
            {
                rptGallery.DataSource = listProductImages;
                rptGallery.DataBind();
            }
        }

        /// <summary>
        /// Places each product property value in one of four areas chosen by the property's
        /// Position string. Positions other than "Top Left", "Top Right", "Center" and "Bottom"
        /// render nothing. Property definitions are walked in listProperties order, and empty
        /// values are skipped. Because this runs only inside PopulateControls, these dynamic
        /// controls are built on the first request only.
        /// </summary>
        private void BindProperties()
        {
            List<ud_eStorePropertyValue> values =
                repositoryPropertyValues.GetAllByProductGuid(productGuid);

            // No values for this product hides the detail tab and its link.
            if (values.Count <= 0)
            {
                liDetail.Visible = false;
                tabDetail.Visible = false;
            }
            else
            {
                var rows = 0;
                foreach (ud_eStoreProperty property in listProperties)
                {
                    //Add those two literals to group all properties to enable individual display
                    var ltrBegin = new Literal { Text = "<div class='property'>", ID = "ltrBegin" + property.Guid };
                    var ltrEnd = new Literal { Text = "</div>", ID = "ltrEnd" + property.Guid };

                    //Get property name and convert to class name
                    var className = Utilities.ConvertToUnsign(property.Property).ToLower().Replace(" ", string.Empty);

                    foreach (ud_eStorePropertyValue value in values)
                    {
                        // Only values belonging to this property with non-empty text are rendered.
                        if (value.PropertyGuid != property.Guid || value.PropertyValue.Length <= 0) continue;
                        switch (property.Position)
                        {
                            case "Top Left":
                                pnlPropertyTopLeft.Controls.Add(ltrBegin);

                                // In the top areas the name label carries a trailing ": ". The
                                // Center and Bottom areas show the bare name.
                                if (property.ShowPropertyName)
                                {
                                    var lblName = new Label
                                    {
                                        ID = "lblPropertyName" + property.Guid,
                                        Text = property.Property + ": ",
                                        CssClass = "propertyname name" + className
                                    };
                                    pnlPropertyTopLeft.Controls.Add(lblName);
                                }
                                var lblValue = new Label
                                                   {
                                                       ID = "lblPropertyValue" + property.Guid,
                                                       Text = value.PropertyValue,
                                                       CssClass = "propertyvalue value" + className
                                                   };
                                pnlPropertyTopLeft.Controls.Add(lblValue);

                                if (property.Unit.Length > 0)
                                {
                                    var lblUnit = new Label
                                    {
                                        ID = "lblPropertyUnit" + property.Guid,
                                        Text = property.Unit,
                                        CssClass = "propertyunit unit" + className
                                    };
                                    pnlPropertyTopLeft.Controls.Add(lblUnit);
                                }

                                pnlPropertyTopLeft.Controls.Add(ltrEnd);

                                break;
                            case "Top Right":
                                pnlPropertyTopRight.Controls.Add(ltrBegin);

                                if (property.ShowPropertyName)
                                {
                                    var lblName = new Label
                                        {
                                            ID = "lblPropertyName" + property.Guid,
                                            Text = property.Property + ": ",
                                            CssClass = "propertyname name" + className
                                        };
                                    pnlPropertyTopRight.Controls.Add(lblName);
                                }
                                var lblRightValue = new Label
                                {
                                    ID = "lblPropertyValue" + property.Guid,
                                    Text = value.PropertyValue,
                                    CssClass = "propertyvalue value" + className
                                };
                                pnlPropertyTopRight.Controls.Add(lblRightValue);

                                if (property.Unit.Length > 0)
                                {
                                    var lblUnit = new Label
                                    {
                                        ID = "lblPropertyUnit" + property.Guid,
                                        Text = property.Unit,
                                        CssClass = "propertyunit unit" + className
                                    };
                                    pnlPropertyTopRight.Controls.Add(lblUnit);
                                }

                                pnlPropertyTopRight.Controls.Add(ltrEnd);
                                break;
                            // Center properties become table rows in tblProperty, with one cell
                            // for the name and one for the value plus unit.
                            case "Center":

                                var pnlWrap = new Panel
                                                  {
                                                      ID = "pnlWrap" + property.Guid,
                                                      CssClass = "settingrow"
                                                  };
                                var tblRow = new TableRow
                                                 {
                                                     ID = "tblRow" + property.Guid,
                                                     CssClass = "row"
                                                 };
                                var tblRowAlt = new TableRow
                                                    {
                                                        ID = "tblRowAlt" + property.Guid,
                                                        CssClass = "row alt"
                                                    };
                                var tdName = new TableCell
                                                 {
                                                     ID = "tblCellName" + property.Guid,
                                                     CssClass = "cellname"
                                                 };
                                var tdValue = new TableCell
                                                  {
                                                      ID = "tblCellValue" + property.Guid,
                                                      CssClass = "cellvalue"
                                                  };

                                #region Name

                                if (property.ShowPropertyName)
                                {
                                    var lblName = new Label
                                        {
                                            ID = "lblPropertyName" + property.Guid,
                                            Text = property.Property,
                                            CssClass = "propertyname name" + className
                                        };
                                    tdName.Controls.Add(lblName);
                                }

                                #endregion

                                #region Value

                                var lblCenterValue = new Label
                                {
                                    ID = "lblPropertyValue" + property.Guid,
                                    Text = value.PropertyValue,
                                    CssClass = "propertyvalue value" + className
                                };
                                tdValue.Controls.Add(lblCenterValue);

                                if (property.Unit.Length > 0)
                                {
                                    var lblUnit = new Label
                                    {
                                        ID = "lblPropertyUnit" + property.Guid,
                                        Text = property.Unit,
                                        CssClass = "propertyunit unit" + className
                                    };
                                    tdValue.Controls.Add(lblUnit);
                                }

                                #endregion

                                // rows counts all Center properties placed so far, so the row
                                // classes alternate "row", "row alt", "row" down the table.
                                if (rows%2 == 0)
                                {
                                    tblRow.Controls.Add(tdName);
                                    tblRow.Controls.Add(tdValue);

                                    tblProperty.Controls.Add(tblRow);
                                }
                                else
                                {
                                    tblRowAlt.Controls.Add(tdName);
                                    tblRowAlt.Controls.Add(tdValue);

                                    tblProperty.Controls.Add(tblRowAlt);
                                }
                                rows++;
                                break;
                            // Bottom properties are appended directly to pnlPropertyBottom,
                            // without the div.property wrapper used by the top areas.
                            case "Bottom":
                                if (property.ShowPropertyName)
                                {
                                    var lblName = new Label
                                    {
                                        ID = "lblPropertyName" + property.Guid,
                                        Text = property.Property,
                                        CssClass = "propertyname name" + className
                                    };
                                    pnlPropertyBottom.Controls.Add(lblName);
                                }
                                var lblBottomValue = new Label
                                {
                                    ID = "lblPropertyValue" + property.Guid,
                                    Text = value.PropertyValue,
                                    CssClass = "propertyvalue value" + className
                                };
                                pnlPropertyBottom.Controls.Add(lblBottomValue);

                                if (property.Unit.Length > 0)
                                {
                                    var lblUnit = new Label
                                    {
                                        ID = "lblPropertyUnit" + property.Guid,
                                        Text = property.Unit,
                                        CssClass = "propertyunit unit" + className
                                    };
                                    pnlPropertyBottom.Controls.Add(lblUnit);
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns a gallery anchor whose href points to the full-size image resolved by
        /// GetRealImageUrl, wrapping the thumbnail image. The rel value "cbg" + moduleId matches
        /// the selector in SetupColorbox's script. It relies on path, which PopulateLabels sets
        /// before any binding.
        /// </summary>
        public string GetThumnailImageLink(string guid, string thumbnailFile)
        {
            string thumbnailFileLarge = Utilities.GetRealImageUrl(thumbnailFile);

            // product.Name is HTML-encoded for the title attribute, as the alt text in
            // GetThumnailMarkup is.
            string result = "<a rel='cbg" + moduleId + "' title=\"" + Server.HtmlEncode(product.Name) + "\" href=\"" + path + thumbnailFileLarge + "\">" +
                            GetThumnailMarkup(thumbnailFile, product.Name) + "</a>";

            return result;
        }


        /// <summary>
        /// The caption is HTML-encoded and then has its quotes escaped, so it cannot end the alt
        /// attribute early.
        /// </summary>
        protected string GetThumnailMarkup(string thumbnailFile, string caption)
        {
            return "<img src=\"" + path + thumbnailFile + "\" alt=\"" +
                   StringHelper.HtmlEscapeQuotes(Server.HtmlEncode(caption)) + "\" />";
        }

        /// <summary>
        /// Builds a jQuery ready handler that applies colorbox to this module's gallery anchors,
        /// using localized labels. Transition and speed are written only when they differ from
        /// "elastic" and "350"; for example, transition "fade" with speed "350" adds only
        /// transition:"fade". Opacity is always written, and slideshow options only when the
        /// slideshow is enabled. The "img" + moduleId key registers the block once per module.
        /// </summary>
        private void SetupColorbox()
        {
            var scriptBuilder = new StringBuilder();
            scriptBuilder.Append("$(document).ready(function() {");
            scriptBuilder.Append(@"$(""a[rel='cbg");
            scriptBuilder.Append(moduleId.ToString());
            scriptBuilder.Append(@"']"").colorbox(");
            scriptBuilder.Append("{");
            scriptBuilder.Append("current: \"" + Resources.eStoreResources.ImageCountJsFormat + "\"");
            scriptBuilder.Append(",previous: \"" + Resources.eStoreResources.Previous + "\"");
            scriptBuilder.Append(",next: \"" + Resources.eStoreResources.Next + "\"");
            scriptBuilder.Append(",close: \"" + Resources.eStoreResources.Close + "\"");

            if (config.ColorBoxTransition != "elastic")
            {
                scriptBuilder.Append(",transition:\"" + config.ColorBoxTransition + "\"");
            }
            if (config.ColorBoxTransitionSpeed != "350")
            {
                scriptBuilder.Append(",speed:" + config.ColorBoxTransitionSpeed);
            }
            scriptBuilder.Append(",opacity:" + config.ColorBoxOpacity);
            if (config.ColorBoxUseSlideshow)
            {
                scriptBuilder.Append(",slideshow:" + config.ColorBoxUseSlideshow.ToString().ToLower());
            }
            if (config.ColorBoxUseSlideshow)
            {
                scriptBuilder.Append(",slideshowSpeed: " + config.ColorBoxSlideshowSpeed);
                if (config.ColorBoxSlideshowAuto)
                {
                    scriptBuilder.Append(",slideshowAuto: " + config.ColorBoxSlideshowAuto.ToString().ToLower());
                }
                scriptBuilder.Append(",slideshowStart: \"" + Resources.eStoreResources.StartSlideShow + "\"");
                scriptBuilder.Append(",slideshowStop: \"" + Resources.eStoreResources.StopSlideShow + "\"");
            }
            scriptBuilder.Append("}");
            scriptBuilder.Append(");");
            scriptBuilder.Append("});");

            Page.ClientScript.RegisterClientScriptBlock(typeof (Page),
                                                        "img" + UIHelper.ToInvariantString(moduleId),
                                                        "\n<script type=\"text/javascript\">\n" +
                                                        scriptBuilder + "\n</script>",
                                                        false);
        }

        /// <summary>
        /// Registers the client script for image swapping, the image dialog and the description
        /// tabs. The key "carousel" + moduleId lets it register only once per module.
        /// </summary>
        private void SetupScript()
        {
            if (product == null) return;

            var script = new StringBuilder();
            script.Append("<script type='text/javascript'>");
            script.Append("function visibleoutcallbackBeforeAnimation(carousel, item, idx, state) {");
            script.Append("if (state == 'init') return;");

            script.Append("$('.estoredetail .imgWrapper').animate({opacity: 0.5},500);");
            // A JavaScript string replace changes only the first "_t". The item's thumbnail markup
            // therefore turns into the larger image path shown in the wrapper.
            script.Append("$('.estoredetail .imgWrapper').html($(item).html().replace('_t',''));");
            script.Append("$('.estoredetail .imgWrapper').animate({opacity: 1},500);");

            script.Append("};");

            script.Append("function visibleoutcallbackAfterAnimation(carousel, item, idx, state) {");
            script.Append("if (state == 'init') return;");
            script.Append("};");

            script.Append("$(document).ready(function(){");
            // All description tabs start hidden; the click handler below shows the one whose id is
            // in the link's href.
            script.Append("$('.estoredetail .description .tabcontent > div').css('display', 'none');");

            // The click-to-open dialog is wired only when the product has a main image, matching
            // the case where PopulateControls fills imgProductDialog.
            if (!string.IsNullOrEmpty(product.ImageUrl))
            {
                script.Append("$('.estoredetail .image img').click(function(){");
                script.Append("$('.imagedetail').dialog('option', 'width', 'auto');");
                script.Append("$('.imagedetail').dialog('open'); return false;");
                script.Append("});");
            }

            if (listProductImages.Count > 0)
            {

                // On load, the wrapper shows the last gallery item's image, with "_t" removed in
                // the same way as on click.
                script.Append("$('.estoredetail .imgWrapper').html($('.estoredetail #" + tabImages.ClientID +
                              " ul li:last').html().replace('_t',''));");

                script.Append("$('.estoredetail .mainscroll ul li').click(function(){");
                script.Append("$('.estoredetail .imgWrapper').animate({opacity: 0.5},500);");
                script.Append("$('.estoredetail .imgWrapper').html($(this).html().replace('_t',''));");
                script.Append("$('.estoredetail .imgWrapper').animate({opacity: 1},500);");
                script.Append("});");
            }

            script.Append("$('.estoredetail .description li a').click(function(){");
            script.Append("$('.estoredetail .description .tabcontent > div').css('display', 'none');");
            // The href is "#" plus a tab id, so substring(1) leaves the id of the div to show.
            script.Append("var divId = $(this).attr('href').substring(1);");
            script.Append("$('.estoredetail .description .tabcontent > #' + divId + '').css('display', 'block'); return false;");
            script.Append("});");

            script.Append("});");

            script.Append("</script>");

            if (!Page.ClientScript.IsStartupScriptRegistered(typeof (Page), "carousel" + moduleId))
            {
                Page.ClientScript.RegisterStartupScript(typeof (Page), "carousel" + moduleId, script.ToString());
            }
        }

        /// <summary>
        /// Prefixes SiteRoot and, in mobile mode, adds "?m=m". For example, "/p/x" becomes SiteRoot
        /// + "/p/x?m=m".
        /// </summary>
        public string FormatProductUrl(string url)
        {
            string suffix = string.Empty;
            if (mode == "m") { suffix = "?m=m"; }
            return SiteRoot + url + suffix;
        }

        /// <summary>
        /// Sets the page title, link texts, share controls and path on every request. It returns
        /// early without a product, so those controls keep their markup defaults.
        /// </summary>
        private void PopulateLabels()
        {
            if (product == null) return;

            // The product name is cut to 150 characters before it is formatted into the site's
            // page title.
            Title = SiteUtils.FormatPageTitle(siteSettings, Utilities.CutString(product.Name, 150, string.Empty));
            lnkAddToCart.Text = Resources.eStoreResources.AddToCartLink;

            lblSimilarOthers.Text = Resources.eStoreResources.ProductOthersSimilar;
            lblProductOthers.Text = Resources.eStoreResources.ProductOthers;

            path = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"];
            uljcarousel.Attributes["class"] = "jcarousel-skin-estoredetail";

            // The email-to-friend link passes the page id, module id and product GUID to
            // EmailToFriend.aspx.
            ltrEmailToFriend.Text = "<a class='emailtofriend' href='" + SiteRoot +
                                    "/eStore/EmailToFriend.aspx?pageid=" + pageId + "&mid=" + moduleId + "&g=" +
                                    product.Guid +
                                    "'><img src='" + ImageSiteRoot + "/Data/SiteImages/email.png' alt='" +
                                    Resources.eStoreResources.EmailToFriendLabel + "' title='" +
                                    Resources.eStoreResources.EmailToFriendLabel + "' /></a>";

            hplEdit.ImageUrl = ImageSiteRoot + "/" + iconSetPath + "pencil.png";
            hplEdit.NavigateUrl = SiteRoot + "/estore/AdminProductEdit.aspx?pageid=" + pageId + "&mid=" + moduleId +
                                  "&product=" + product.Guid;
            hplEdit.Visible = isEditable;

            tweetThis1.TitleToTweet = product.Name;
            // The share controls get the escaped full URL of this request, including its query
            // string.
            tweetThis1.UrlToTweet = Uri.EscapeUriString(SiteRoot + Request.RawUrl);

            fbshare.Url = Uri.EscapeUriString(SiteRoot + Request.RawUrl);
            fbshare.Title = Uri.EscapeUriString(product.Name);
            fbshare.ImgUrl = ImageSiteRoot + "/Data/Icon16x16/facebook.png";

            googleBookmark.Url = Uri.EscapeUriString(SiteRoot + Request.RawUrl);
            googleBookmark.Title = Uri.EscapeUriString(product.Name);
            googleBookmark.ImgUrl = ImageSiteRoot + "/Data/Icon16x16/google.png";

            pnlPointSystem.Visible = config.UsePointSystem;

        }

        /// <summary>
        /// Reads the request parameters. Each one keeps its field default when absent, since that
        /// default is passed as the fallback.
        /// </summary>
        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);

            productGuid = WebUtils.ParseGuidFromQueryString("Product", productGuid);
            mode = WebUtils.ParseStringFromQueryString("m", mode);
        }


        /// <summary>
        /// Needs moduleId from LoadParams. The product and its property definitions load only when
        /// both a store and a product GUID exist.
        /// </summary>
        private void LoadSettings()
        {
            SiteUtils.GetCommerceConfig();
            store = StoreHelper.GetStore();
            currencyCulture = CultureInfo.CurrentCulture;

            siteUser = SiteUtils.GetCurrentSiteUser();
            // Evaluated once here, so PopulateLabels' edit link and the page share the same
            // permission result.
            isEditable = UserCanEditModule(moduleId);


            if ((store != null) && (productGuid != Guid.Empty))
            {
                product = new Product(productGuid);
                productPrice = product.Price;

                listProperties = repositoryProperty.GetAll(moduleId);
            }

            teaserFileBaseUrl = WebUtils.GetSiteRoot() + "/Data/Sites/" + siteSettings.SiteId.ToString(CultureInfo.InvariantCulture) + "/estoreproductpreviewfiles/";

            ScriptConfig.IncludeYahooMediaPlayer = true;
        }

        protected virtual void SetupCss()
        {
            if (Page.Master == null) return;
            var styles = (StyleSheet) Page.Master.FindControl("StyleSheet");

            if (styles == null) return;
            if (styles.FindControl("styleestore") != null) return;
            var ltr = new Literal
                          {
                              ID = "styleestore",
                              Text =
                                  "<link href='" + SiteUtils.GetSkinBaseUrl() +
                                  "styleestore.css' type='text/css' rel='stylesheet' media='screen' />"
                          };
            styles.Controls.Add(ltr);
        }

        protected override void OnPreInit(EventArgs e)
        {
            // Set before base.OnPreInit runs so the base page sees the override flag.
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        override protected void OnInit(EventArgs e)
        {
            // LoadParams must come first because LoadPanels reads moduleId and mode.
            LoadParams();
            LoadPanels();

            base.OnInit(e);

            Load += Page_Load;

            // The pager's command event rebinds the similar list on postback.
            cpSimilar.Command += cpSimilar_Command;

            SuppressPageMenu();
            SuppressGoogleAds();
        }

        /// <summary>
        /// The command argument is the chosen page index as a boxed int. Storing it before
        /// BindSimilar makes the paging call use the new page.
        /// </summary>
        void cpSimilar_Command(object sender, CommandEventArgs e)
        {
            cpSimilar.CurrentIndex = (int) e.CommandArgument;

            BindSimilar();
        }

        /// <summary>
        /// Builds config from this module's settings and chooses side panels: none in mobile mode,
        /// otherwise the four panel flags and the center setting from config.
        /// </summary>
        private void LoadPanels()
        {
            //Panels
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);

            if (mode == "m")
            {
                LoadSideContent(false, false, false, false, 0);
            }
            else
            {
                LoadSideContent(config.ShowLeftPanelSetting,
                                config.ShowRightPanelSetting,
                                config.ShowTopPanelSetting,
                                config.ShowBottomPanelSetting, config.ShowCenterPanelSetting);
            }
        }
    }
}

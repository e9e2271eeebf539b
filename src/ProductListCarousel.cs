/*
 * Shows a store's products as a paged jCarousel strip. The parent control sets Store, PageId,
 * ModuleId, Config, PageSize and the other properties before it adds this control. On each Load,
 * LoadSettings reads the page number and pager settings, and PopulateLabels copies the carousel
 * options from Config. BindProducts then runs only when ParamsAreValid passes: it fetches one
 * product list, pages it and binds it to lvItems. ShowImage, FormatPriceLabel, BindPropertyInfo,
 * GetPropertyInfo and FormatDescription are public or protected for use in the markup's data
 * bindings.
 */
using System;
using System.Data;
using System.Configuration;
using System.IO;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Web.UI.WebControls.Expressions;
using System.Text;
using eStore.Business;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Business.WebHelpers;
using eStore.Helpers;
using Resources;

namespace eStore.UI
{
    public partial class ProductListCarousel : UserControl
    {
        #region Properties

        private Store store;
        private int pageId = -1;
        private int moduleId = -1;
        /// <summary>
        /// pageNumber starts at page 1 and is replaced from the query string in LoadSettings.
        /// pageSize defaults to 10 until the parent sets PageSize.
        /// </summary>
        private int pageNumber = 1;
        private int pageSize = 10;

        /// <summary>
        /// SiteRoot and ImageSiteRoot both read and write this one field, so whichever setter runs
        /// last wins.
        /// </summary>
        private string imageSiteRoot = string.Empty;
        /// <summary>
        /// Set in LoadSettings to the site's preview-file folder URL. It stays empty when no site
        /// settings are found.
        /// </summary>
        protected string teaserFileBaseUrl = string.Empty;
        private CultureInfo currencyCulture = CultureInfo.CurrentCulture;

        /// <summary>
        /// Replaced through Config by the parent. The default instance is only used if the parent
        /// never sets it.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        private int categoryID = -1;

        private readonly eStoreDB repository = new eStoreDB();
        private readonly DBProperty dbProperty = new DBProperty();
        private readonly DBPropertyValue dbPropertyValue = new DBPropertyValue();
        #endregion

        /// <summary>
        /// View state is off for this control, so products bind on every request, postbacks too.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Page_Load is attached here, so it runs during Load after the parent has already set
            // the properties.
            Load += new EventHandler(Page_Load);
            EnableViewState = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Settings come before labels and binding because LoadSettings sets pageNumber and the
            // pager size that BindProducts relies on.
            LoadSettings();
            PopulateLabels();
            if (ParamsAreValid())
            {
                BindProducts();
            }
        }

        private void PopulateLabels()
        {
            // Every carousel option comes straight from Config with no checks or defaults applied
            // here.
            carousel.Animation = config.AnimationSetting;
            carousel.Auto = config.AutoSetting;
            carousel.Easing = config.EasingSetting;
            carousel.Offset = config.OffsetSetting;
            carousel.RightToLeft = config.UseRightToLeftSetting;
            carousel.Scroll = config.ScrollItemSetting;
            carousel.Size = config.SizeSetting;
            carousel.Start = config.StartSetting;
            carousel.Vertical = config.UseVerticalSetting;
            carousel.WrapMode = config.WrapSetting;
            // A configured skin name becomes the class suffix, so "ie7" gives
            // "jcarousel-skin-ie7". An empty setting falls back to "jcarousel-skin-tango".
            uljcarousel.Attributes["class"] = config.SlideShowCssSettings != string.Empty
                                                  ? "jcarousel-skin-" + config.SlideShowCssSettings
                                                  : "jcarousel-skin-tango";
        }

        public int CategoryID
        {
            get { return categoryID; }
            set
            {
                categoryID = value;
            }
        }

        public int PageId
        {
            get { return pageId; }
            set { pageId = value; }
        }
        public int ModuleId
        {
            get { return moduleId; }
            set { moduleId = value; }
        }

        public Store Store
        {
            get { return store; }
            set { store = value; }
        }

        public string SiteRoot
        {
            get { return imageSiteRoot; }
            set { imageSiteRoot = value; }
        }

        public string ImageSiteRoot
        {
            get { return imageSiteRoot; }
            set { imageSiteRoot = value; }
        }

        public CultureInfo CurrencyCulture
        {
            get { return currencyCulture; }
            set { currencyCulture = value; }
        }

        private bool _enableRatings = false;
        public bool EnableRatings
        {
            get { return _enableRatings; }
            set { _enableRatings = value; }
        }

        private bool _enableRatingComments = false;
        public bool EnableRatingComments
        {
            get { return _enableRatingComments; }
            set { _enableRatingComments = value; }
        }

        private Hashtable _settings;
        public Hashtable Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }



        public eStoreConfiguration Config
        {
            get { return config; }
            set { config = value; }
        }

        public int PageSize
        {
            get { return pageSize; }
            set { pageSize = value; }

        }

        /// <summary>
        /// Builds the image URL as ImageSiteRoot + "/" + the eStoreImagesFolder app setting + the
        /// stored path, and checks for the same file on disk under the application root. A null
        /// value returns an empty string.
        /// </summary>
        public string ShowImage(object imageUrl)
        {
            string image = string.Empty;
            if (imageUrl != null)
            {
                string value = (string)imageUrl;
                image = ImageSiteRoot +
                        "/" +
                        ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                        value;
                string filePath = Request.PhysicalApplicationPath +
                    ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                    value;
                // The stored path may use forward slashes, so they are turned into backslashes for
                // the Windows file check.
                filePath = filePath.Replace("/", "\\");
                if (!File.Exists(filePath))
                {
                    // A missing file swaps in no-image.jpg from the same images folder, so the
                    // markup never points at an image that is absent on disk.
                    image = ImageSiteRoot +
                        "/" +
                        ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                        "no-image.jpg";
                }
            }
            return image;

        }

        /// <summary>
        /// Uses the configured price label when it is not empty, otherwise the default resource
        /// text.
        /// </summary>
        public string FormatPriceLabel()
        {
            return (config.PriceLabelSetting != string.Empty) ? config.PriceLabelSetting
                : Resources.eStoreResources.ProductPriceLabel;
        }

        private void BindProducts()
        {
            int totalRecords = default(int);
            List<ud_eStoreProduct> products;
            // The first true flag picks the source, in this order: special, most viewed, donation,
            // new, a category when categoryID > 0, then all of the store's products. A category is
            // used only when no special flag is set. store is non-null here because ParamsAreValid
            // ran first.
            if (config.ShowSpecialProductsSetting)
            {
                products = repository.GeteStoreSpecialProduct(store.Guid, out totalRecords);

            }else  if (config.ShowMostViewSetting)
            {
                products = repository.GeteStoreMostViewItems(store.Guid, out totalRecords);

            } else if (config.ShowDonationProductsSetting)
            {
                products = repository.GeteStoreDonationItems(store.Guid, out totalRecords);

            } else if (config.ShowNewProductsSetting)
            {
                products = repository.GeteStoreNewProduct(store.Guid, out totalRecords);

            } else if (categoryID>0)
            {
                  products = repository.GeteStoreProductByCatID(store.Guid, categoryID, out totalRecords);
            }
            else 
            {
                products = repository.GeteStoreProduct(store.Guid, out totalRecords);
                }

            // The list is cut here to page pageNumber of size pageSize. totalRecords keeps whatever
            // the repository set.
            products = repository.GetPageByListProduct(products, pageNumber, pageSize);
            lvItems.DataSource = products;
            lvItems.DataBind();

           
            // A null list leaves the pager's visibility as the markup set it.
            if (products != null) 
            {
                // The pager shows only when there are more records than fit on one page. For
                // example, with pageSize 10, 25 records show it and 10 records hide it.
                dpItems.Visible = totalRecords > pageSize;
            }
     
            // Zero records shows the no-product message.
            if (totalRecords.Equals(0))
            {
                pnlNoProduct.Visible = true;
                ltrInfo.Text = Resources.eStoreResources.NoProduct;
            }
        }

        /// <summary>
        /// Returns markup for each category property, in category order, that has a value for the
        /// product. Returns empty when the category has no properties or none match.
        /// </summary>
        public string BindPropertyInfo(Guid productGuid, int catID)
        {
           
            // Returning early when the category has no properties skips the query for the
            // product's values.
            var lstProperty = dbProperty.GetAllByCategoryID(catID);

            if (lstProperty.Count <= 0)
            {
                return string.Empty;
            }

            var lstPropertyValue = dbPropertyValue.GetAllByProductGuid(productGuid);

            string html = string.Empty;
            foreach (var item in lstProperty)
            {
                // Each category property is matched against every value of the product. A property
                // with two values for the product produces two rows, and rows follow the order of
                // the category's property list.
                foreach (var propertyValue in lstPropertyValue)  
                {
                    if (propertyValue.PropertyGuid == item.Guid)
                    {

                        html += "<div class='settingrow'>"
                            + "<p> <span class='title'>" + Server.HtmlEncode(item.Property) + ": </span>"
                            + "<span class='value'>" + Server.HtmlEncode(propertyValue.PropertyValue) + "</span></p>"
                            + "</div>";
                    }
                  
                }

            }
            return html;
        }


        public string GetPropertyInfo(object guid, object name, object price)
        {
            // A missing guid, name or price yields an empty string instead of a partial tooltip.
            if (guid == null || name == null || price == null)
            {
                return string.Empty;
            }

            //Get all property values
            var productGuid = new Guid(guid.ToString());
            var lstPropertyValue = dbPropertyValue.GetAllByProductGuid(productGuid);
            // Sorting by PropertyGuid gives a fixed row order from one request to the next.
            lstPropertyValue = lstPropertyValue.OrderBy(p => p.PropertyGuid).ToList();

            //Build string
            var sb = new StringBuilder();
            sb.Append(@"cssheader=[boxover-cssheader] cssbody=[boxover-cssbody] header=[" +
                      name + @"] body=[");
            sb.Append("<table>");
            sb.Append("<tr>");
            sb.Append("<th colspan='2'>");
            sb.Append(name);
            sb.Append("</th></tr>");

          
            foreach (var item in lstPropertyValue)
            {
                //Get property name by Guid
                var property = dbProperty.GetOne(item.PropertyGuid);

                // A value whose property no longer exists, or whose text is empty, is left out of
                // the table.
                if (property == null || item.PropertyValue == String.Empty)
                {
                    continue;
                }

                sb.Append("<tr>");
                sb.Append("<td class='property'>");
                sb.Append(Server.HtmlEncode(property.Property));
                sb.Append("</td>");
                sb.Append("<td class='value'>");
                sb.Append(Server.HtmlEncode(item.PropertyValue));
                sb.Append("</td>");
                sb.Append("</tr>");
            }

            sb.Append("<tr><td class='property'>");
            sb.Append(eStoreResources.ProductPrice);
            sb.Append("</td>");
            sb.Append("<td class='value'>");
            
            decimal parsedPrice;
            // A failed parse leaves parsedPrice at 0, so "abc" is treated like a zero price.
            // Parsing uses the current culture.
            decimal.TryParse(price.ToString(), out parsedPrice);
            // Only a positive price is formatted in currencyCulture. For example, "12.50" is shown
            // as a price, while 0, negative or unparsable prices show the CallBack text.
            sb.Append(parsedPrice > 0 ? parsedPrice.ToString().FormatPrice(currencyCulture) : eStoreResources.CallBack);
            sb.Append("</td></tr>");

            sb.Append("</table>]");
            return sb.ToString();
        }

       
        private void LoadSettings()
        {
            // A missing or unreadable "pagenumber" query value keeps the current value, which is 1
            // on a fresh control.
            pageNumber = WebUtils.ParseInt32FromQueryString("pagenumber", pageNumber);

            if (Page is mojoBasePage)
            {
                mojoBasePage p = (mojoBasePage)Page;
                // On a mojoBasePage the page is told to include the Yahoo media player script.
                p.ScriptConfig.IncludeYahooMediaPlayer = true;
            }

            SiteSettings siteSettings = CacheHelper.GetCurrentSiteSettings();
            // Without site settings this returns early, so the pager visibility and pager size
            // below are not applied.
            if (siteSettings == null) { return; }

            teaserFileBaseUrl = WebUtils.GetSiteRoot()
                                + "/Data/Sites/" + siteSettings.SiteId
                                + "/estoreproductpreviewfiles/";

            pnlPager.Visible = config.ShowPagerSetting;
            // The pager size copies pageSize, which is already set because the parent assigns
            // PageSize before adding the control.
            dpItems.PageSize = pageSize;
        }

        /// <summary>
        /// The -1 values are the field defaults, so this fails when the parent did not set PageId
        /// or ModuleId. BindProducts then never runs.
        /// </summary>
        private bool ParamsAreValid()
        {
            if (store == null) { return false; }
            if (pageId == -1) { return false; }
            if (moduleId == -1) { return false; }

            return true;

        }

        protected string FormatDescription(string description)
        {
            // Length is measured on the text with markup removed, but the excerpt is built from
            // the original description. For example, with a limit of 100, a 150-character text is
            // cut and gets "..." appended.
            if (mojoPortal.Web.Framework.SecurityHelper.RemoveMarkup(description).Length > config.DescriptionLengthSetting)
            {
                description = mojoPortal.Web.Framework.UIHelper.CreateExcerpt(description, config.DescriptionLengthSetting, "...");
            }
            return description;
        }
    }
}

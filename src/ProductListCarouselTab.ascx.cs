/*
 * Builds a tabbed set of product carousels for a store: one tab per category returned by the
 * repository, one carousel per category that has products, and a final tab linking to the
 * configured all-store address. The host sets Store, PageId, ModuleId, the site root and config
 * before Load. Page_Load reads the query and site settings, then renders only when the store and
 * both ids are set, and registers the eStore script once per page. Tab markup goes into itemtab as
 * one string, while carousels are added to plhitem and tied to their tab by a shared index. Other
 * public helpers format images, prices, property rows and tooltips and render a category tree.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Text;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using eStore.Business;
using eStore.Helpers;

namespace eStore.UI
{
    public partial class ProductListCarouselTab : UserControl
    {
        public ProductListCarouselTab()
        {
        }

        #region Private Properties

        private int pageId = -1;
        private int moduleId = -1;
        /// <summary>
        /// Read from the pagenumber query value in LoadSettings.
        /// </summary>
        private int pageNumber = 1;
        private Store store;
        private int categoryID = -1;
        private int pageSize = 10;
        /// <summary>
        /// Filled by LoadSettings; stays empty when site settings are missing.
        /// </summary>
        protected string teaserFileBaseUrl = string.Empty;
        private string imageSiteRoot = string.Empty;
        /// <summary>
        /// Used for every price this control formats; defaults to the request's culture until the
        /// host sets CurrencyCulture.
        /// </summary>
        private CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        private eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();
        private readonly DBProperty dbProperty = new DBProperty();
        private readonly DBPropertyValue dbPropertyValue = new DBPropertyValue();

        protected readonly eStoreDBCategory categoryrep = new eStoreDBCategory();
        /// <summary>
        /// The flat list of all categories and the top-level ones; both stay null until
        /// LoadSettings finds site settings, and GetHtmlTree reads both.
        /// </summary>
        protected List<ud_eStoreCategoryList> lstAllCategory;
        protected List<ud_eStoreCategory> lstParentCategory;

        private bool enableRatings = false;
        private bool enableRatingComments = false;

        #endregion

        #region Public Property

        public int CategoryID
        {
            get { return categoryID; }
            set { categoryID = value; }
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

        /// <summary>
        /// Alias of ImageSiteRoot: both read and write the same field, so product links, image
        /// paths and the script include share one root.
        /// </summary>
        public string SiteRoot
        {
            get { return ImageSiteRoot; }
            set { ImageSiteRoot = value; }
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

        public bool EnableRatings
        {
            get { return enableRatings; }
            set { enableRatings = value; }
        }

        public bool EnableRatingComments
        {
            get { return enableRatingComments; }
            set { enableRatingComments = value; }
        }

        public System.Collections.Hashtable Settings { get; set; }

        public eStoreConfiguration Config
        {
            get { return config; }
            set { config = value; }
        }

        public int PageSize
        {
            get { return pageSize; }
            set{pageSize = value;}
        }
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            LoadSettings();
            PopulateLabels();
            // Without a store and both ids nothing is rendered and no script is registered.
            if (ParamsAreValid())
            {
                PopulateControls();
                SetupScript();

            }
        }

        private void PopulateControls()
        {
            int totalRows;
            // Builds only while the placeholder is empty, so a second call in the same request
            // adds no duplicate carousels.
            if (plhitem.Controls.Count == 0)
            {
                var listCategory = repository.GeteStoreProductCategoriesTab(out totalRows);
                StringBuilder temTab = new StringBuilder();
                // i counts every category, empty ones included, so tab i and carousel
                // mainscrolltab i share a number; with categories A (3 products), B (none) and C
                // (2 products) the tabs are 0, 1 and 2, and carousels exist only for 0 and 2.
                int i = 0;
                foreach (ud_eStoreCategory item in listCategory)
                {
                    string css = "litab litab" + i;
                    if (i==0)
                        css += " selected";
                    // The rel value and the ShowTab argument both carry i, which matches the rel
                    // attribute set on that category's carousel.
                    string nameTab = "<span class='r'></span><span class='nametab' rel='" + i + "' onclick='ShowTab(" + i + ")'>"
                        + Server.HtmlEncode(item.Name)  + "</span><span class='l'></span><span class='cleared'></span>";
                    temTab.Append("<li class='" + css + "'>" + nameTab + "</li>");
                    int productTotal = 0;
                    // productTotal is filled by reference with the count for this store and
                    // category; zero skips the carousel, but the tab built above is still emitted.
                    var products = repository.GeteStoreProduct(store.Guid, item.CategoryID, ref productTotal);
                    if (productTotal != 0)
                    {
                        StringBuilder inner = new StringBuilder();
                        string css_class = "";
                        // An empty skin setting falls back to the tango skin class.
                        css_class = config.SlideShowCssSettings != string.Empty ? "jcarousel-skin-" + config.SlideShowCssSettings : "jcarousel-skin-tango";
                        inner.Append("<ul id='uljcarousel' class='" + css_class + "'>");
                        foreach (ud_eStoreProduct p in products)
                        {
                            string name = p.Name;
                            // #a is appended so the product page opens at that fragment.
                            string url = SiteRoot + p.Url + "#a";
                            string imagePath = ShowImage(p.ImageUrl);
                            string description = FormatDescription(p.Description);
                            string price = StoreHelper.FormatPrice(p.Price.ToString(), currencyCulture);
                            string detailText = Resources.eStoreResources.ProductDetailLink;
                            // The CartAdd path starts at the server root rather than SiteRoot and
                            // carries the product guid plus this control's page and module ids.
                            string cartAdd ="/eStore/CartAdd.aspx?Product=" + p.Guid + "&pageid=" + PageId + "&mid=" + ModuleId;
                            string cartAddText = Resources.eStoreResources.AddToCartLink;
                            inner.Append("<li><div class='productitem'>");
                            inner.Append("<div class='name'><a href='" + url + "'>" + name + "</a></div>");
                            // With images turned off, the name link, description, price and both
                            // links still render.
                            if (config.ShowImageSetting)
                                inner.Append("<div class='imagewrapper'><a href='" + url + "'><img src='" + imagePath + "'/></a></div>");
                            inner.Append("<div class='infowrapper'>");
                            inner.Append("<div class='description'>" + description + "</div>");
                            inner.Append("<div class='price'>" + price + "</div>");
                            inner.Append("<div class='detail'><a href='" + url + "'>" + detailText + "</a></div>");
                            inner.Append("<div class='cartadd'><a href='" + cartAdd + "'>" + cartAddText + "</a></div>");
                            inner.Append("</div>");
                            inner.Append("</div></li>");

                        }
                        inner.Append("</ul>");
                        LiteralControl ctr = new LiteralControl();
                        ctr.Text = inner.ToString();
                        // Every carousel takes the same settings from config; only its css class
                        // and rel differ by i.
                        mojoPortal.Web.UI.Carousel carousel = new mojoPortal.Web.UI.Carousel();
                        carousel.Controls.Add(ctr);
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
                        carousel.CssClass = "mainscroll mainscrolltab mainscrolltab" + i;
                        carousel.Attributes["rel"] = i.ToString();
                        plhitem.Controls.Add(carousel);
                    }
                    i++;
                }
                // link all estore
                string cssall = "litab";
                // The closing tab is a plain link that opens the configured address in a new
                // window; it has no rel and no carousel.
                string nameTabAll = "<span class='r'></span><a class='nametab' href='" + config.AllEstoreLinkSetting
                    + "' target='_blank'>"
                    + Resources.eStoreResources.AllEstoreLinkText + "</a><span class='l'></span><span class='cleared'></span>";
                temTab.Append("<li class='" + cssall + "'>" + nameTabAll + "</li>");
                itemtab.Text = temTab.ToString();
            }
        }

        private void SetupScript()
        {
          // Keyed on the Page type and "estore", so several instances of this control on one page
          // include the script once.
          if (!Page.ClientScript.IsClientScriptIncludeRegistered(typeof(Page), "estore"))
          {
              Page.ClientScript.RegisterClientScriptInclude(typeof(Page), "estore", ImageSiteRoot + "/ClientScript/eStore.js");
          }
        }

        private void PopulateLabels()
        {
            
        }

        /// <summary>
        /// Null gives an empty string. Otherwise the web path is the root, a slash, the configured
        /// folder and the file name. The same folder and name are joined to the physical
        /// application path with forward slashes turned to backslashes, and if no file exists there
        /// the folder's no-image.jpg is used instead.
        /// </summary>
        public string ShowImage(object imageUrl)
        {
            // returns the image path to be used for the thumbnail
            string image = string.Empty;

            if (imageUrl != null)
            {
                string strImageUrl = (string)imageUrl;
                image = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + strImageUrl;

                //if the image doesn't exist, we use the default no image
                string imagePath = Request.PhysicalApplicationPath + ConfigurationManager.AppSettings["eStoreImagesFolder"] + strImageUrl;
                imagePath = imagePath.Replace("/", "\\");
                if (!File.Exists(imagePath))
                {
                    image = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                }
            }

            return image;
        }

        public string FormatPriceLabel()
        {
            // A non-empty module setting wins over the resource text.
            return config.PriceLabelSetting != string.Empty
                // value is set in settings
                ? config.PriceLabelSetting
                // get value from resx file
                : Resources.eStoreResources.ProductPriceLabel;
        }

        /// <summary>
        /// Returns one settingrow block for each property of the category that has a value for the
        /// product, in the category's property order; a property with two matching values yields
        /// two rows. A category with no properties returns an empty string before any values are
        /// fetched.
        /// </summary>
        public string BindPropertyInfo(Guid productGuid, int catID)
        {
            var properties = dbProperty.GetAllByCategoryID(catID);
            if (!(properties.Count > 0))
                return string.Empty;

            var propertyValues = dbPropertyValue.GetAllByProductGuid(productGuid);
            string html = string.Empty;
            foreach (var property in properties)
            {
                foreach (var value in propertyValues)
                {
                    if (value.PropertyGuid == property.Guid)
                    {
                        html += "<div class='settingrow'><p> <span class='title'>" + Server.HtmlEncode(property.Property) + ": </span><span class='value'>" + Server.HtmlEncode(value.PropertyValue) + "</span></p></div>";
                    }
                }
            }
            return html;
        }

        /// <summary>
        /// Builds a tooltip attribute string: the css names and header in square brackets, then a
        /// body table headed by the name, one row per property value and a final price row. Any
        /// null argument gives an empty string.
        /// </summary>
        public string GetPropertyInfo(object guid, object name, object price)
        {
            if (guid == null || name == null || price == null)
                return string.Empty;

            var productGuid = new Guid(guid.ToString());
            var propertyValues = dbPropertyValue.GetAllByProductGuid(productGuid);
            var sortedValues = propertyValues.OrderBy(p => p.PropertyGuid);

            StringBuilder output = new StringBuilder();

            output.Append("cssheader=[boxover-cssheader] cssbody=[boxover-cssbody] header=[" + name + "] body=[");
            output.Append("<table>");
            output.Append("<tr>");
            output.Append("<th colspan='2'>");
            output.Append(name);
            output.Append("</th></tr>");


            foreach (var value in propertyValues)
            {
                // Each value triggers its own property lookup; values whose property is not found
                // or whose text is empty are skipped.
                var property = dbProperty.GetOne(value.PropertyGuid);
                if (property == null || value.PropertyValue == string.Empty)
                    continue;
                output.Append("<tr>");
                output.Append("<td class='property'>");
                output.Append(Server.HtmlEncode(property.Property));
                output.Append("</td>");
                output.Append("<td class='value'>");
                output.Append(Server.HtmlEncode(value.PropertyValue));
                output.Append("</td>");
                output.Append("</tr>");
            }

            output.Append("<tr>");
            output.Append("<td class='property'>");
            output.Append(Resources.eStoreResources.ProductPrice);
            output.Append("</td>");
            output.Append("<td class='value'>");
            decimal parsedPrice;
            // A price that fails to parse leaves parsedPrice at zero, so it shows the CallBack
            // text just like any price of zero or below; a price such as 150000 is formatted with
            // currencyCulture.
            decimal.TryParse(price.ToString(), out parsedPrice);
            output.Append(parsedPrice > 0 ? StoreHelper.FormatPrice(parsedPrice.ToString(), currencyCulture) : Resources.eStoreResources.CallBack);
            output.Append("</td>");
            output.Append("</tr>");
            output.Append("</table>]");

            return output.ToString();
        }

        private void LoadSettings()
        {
            pageNumber = WebUtils.ParseInt32FromQueryString("pagenumber", pageNumber);

            #region ScriptConfig Example
            // Only a mojoBasePage host exposes ScriptConfig; any other page skips this step.
            if (Page is mojoPortal.Web.mojoBasePage)
            {
                mojoPortal.Web.mojoBasePage basePage = Page as mojoPortal.Web.mojoBasePage;
                basePage.ScriptConfig.IncludeYahooMediaPlayer = true;
            }
            #endregion

            mojoPortal.Business.SiteSettings siteSettings = mojoPortal.Business.WebHelpers.CacheHelper.GetCurrentSiteSettings();
            // Without site settings the method stops here, leaving teaserFileBaseUrl empty and
            // both category lists null.
            if (siteSettings == null) { return; }

            // For site id 3 this gives the site root followed by
            // /Data/Sites/3/estoreproductpreviewfiles/.
            teaserFileBaseUrl = WebUtils.GetSiteRoot()
                + "/Data/Sites/"
                + siteSettings.SiteId.ToString()
                + "/estoreproductpreviewfiles/";

            lstAllCategory = categoryrep.GetTreeBySite(siteSettings.SiteGuid);
            lstParentCategory = categoryrep.GetFirstCategoryBySite(siteSettings.SiteGuid);
        }

        private bool ParamsAreValid()
        {
            if (store == null) { return false; }
            if (pageId == -1) { return false; }
            if (moduleId == -1) { return false; }

            return true;
        }

        #region OnInit

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Load += new System.EventHandler(this.Page_Load);
            // View state is off, so the tab markup and carousels are rebuilt on every request,
            // postbacks included.
            EnableViewState = false;
        }

        #endregion

        #region GetTree

        /// <summary>
        /// Renders top-level categories as "&lt;li&gt;id-name&lt;/li&gt;" with the name HTML-encoded;
        /// for example, 3 and Shoes give "&lt;li&gt;3-Shoes&lt;/li&gt;". Each item is followed by a
        /// nested list of its children.
        /// </summary>
        protected string GetHtmlTree(int displayMode)
        {
            //-> {catID, catName}
            
                StringBuilder html = new StringBuilder(5000);

                // Each top-level item is closed before its children are appended, so the nested
                // list follows the li as a sibling rather than sitting inside it.
                html.Append("<ul>");

                foreach (var item in lstParentCategory)
                {
                    html.Append("<li>");
                    html.Append(item.CategoryID.ToString(CultureInfo.InvariantCulture));
                    html.Append("-");
                    html.Append(Server.HtmlEncode(item.Name));
                    html.Append("</li>");

                    RecursiveProductTreeHtmlLoop(html, item.CategoryID, lstAllCategory, displayMode);

                }
                html.Append("</ul>");

                return html.ToString();
           
        }
       


        private void RecursiveProductTreeHtmlLoop(StringBuilder htmlProductTree, int parentId
                                                , List<ud_eStoreCategoryList> allCategory
                                                , int displayMode)
        {
            // Filters the flat list by Parent on each call; a category without children still gets
            // an empty ul pair, and the recursion goes as deep as the tree.
            var lstsubCategory = allCategory.Where(p => p.Parent == parentId);

            htmlProductTree.Append("<ul>");
            foreach (var row in lstsubCategory)
            {
                htmlProductTree.Append("<li>");
                htmlProductTree.Append(row.CategoryID.ToString(CultureInfo.InvariantCulture));
                htmlProductTree.Append("-");
                htmlProductTree.Append(Server.HtmlEncode(row.Name));
                htmlProductTree.Append("</li>");
                RecursiveProductTreeHtmlLoop(htmlProductTree, row.CategoryID, allCategory, displayMode);
            }
            htmlProductTree.Append("</ul>");

        }
        #endregion

        protected string FormatDescription(string description)
        {
            // Length is measured on the text with markup removed, so tags do not count; with a
            // limit of 100, a 150-character text becomes an excerpt ending in "...", while an
            // 80-character one is returned unchanged with its markup.
            if (SecurityHelper.RemoveMarkup(description).Length > config.DescriptionLengthSetting)
            {
                description = UIHelper.CreateExcerpt(description, config.DescriptionLengthSetting, "...");
            }

            return description;
        }
    }
}

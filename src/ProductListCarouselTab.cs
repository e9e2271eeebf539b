using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using System.Collections;
using System.Web.Services;
using System.Globalization;
using System.Text;

namespace eStore.UI
{
    public partial class ProductListCarouselTab : UserControl
    {
        #region Fields

        private Store store;
        private int pageId = -1;
        private int moduleId = -1;
        private int pageNumber = 1;
        private int pageSize = 10;
        private int totalpage = 1;
        private int rowMod = 0;
        private string imageSiteRoot = string.Empty;
        protected string teaserFileBaseUrl = string.Empty;
        private CultureInfo currencyCulture = CultureInfo.CurrentCulture;

        protected eStoreConfiguration config = new eStoreConfiguration();
        private int categoryID = -1;

        private readonly eStoreDB repository = new eStoreDB();

        protected readonly eStoreDBCategory categoryrep = new eStoreDBCategory();
        protected List<ud_eStoreCategoryList> lstAllCategory;
        protected List<ud_eStoreCategory> lstParentCategory;
        protected List<ud_eStoreCategoryList> tmpList;
        #endregion

        #region Init
         /// <summary>
         /// Same order as ProductListCarousel: settings, then labels, then products on the first
         /// request when the ids are valid.
         /// </summary>
         protected void Page_Load(object sender, EventArgs e)
         {
             LoadSettings();
             PopulateLabels();
             if (!Page.IsPostBack)
             {
                 if (ParamsAreValid())
                 {
                     BindProducts();
                 }
             }
         }

        private void PopulateLabels()
        {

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

            // With no skin setting the class is jcarousel-skin-tango; otherwise the setting is
            // appended to "jcarousel-skin-".
            uljcarousel.Attributes["class"] = config.SlideShowCssSettings != string.Empty 
                                                ? "jcarousel-skin-" + config.SlideShowCssSettings : "jcarousel-skin-tango";
            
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
        /// Returns an empty string for null. Through "as", a non-string value becomes null, which
        /// concatenates as nothing, so the URL then ends at the images folder.
        /// </summary>
        public string ShowImage(object imageUrl)
        {
            string image = string.Empty;
            if (imageUrl != null)
            {
                string value = imageUrl as string;
                image = ImageSiteRoot +
                        "/" +
                        ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                        value;
                string filePath = Request.PhysicalApplicationPath +
                    ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                    value;
                // Forward slashes become backslashes so that File.Exists gets a Windows path.
                filePath = filePath.Replace("/", "\\");
                if (!File.Exists(filePath))
                {
                    image = ImageSiteRoot +
                        "/" +
                        ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                        "no-image.jpg";
                }
            }
            return image;

        }

        /// <summary>
        /// An empty PriceLabelSetting falls back to the resource label.
        /// </summary>
        public string FormatPriceLabel()
        {
            return (config.PriceLabelSetting != string.Empty) ? config.PriceLabelSetting
                : Resources.eStoreResources.ProductPriceLabel;
        }

        private void BindProducts()
        {
            if (tmpList != null)
                tmpList.Clear();

            


        }

        private void LoadSettings()
        {
            pageNumber = WebUtils.ParseInt32FromQueryString("pagenumber", pageNumber);

            if (Page is mojoBasePage)
            {
                mojoBasePage p = (mojoBasePage)Page;
                p.ScriptConfig.IncludeYahooMediaPlayer = true;

            }

            SiteSettings siteSettings = CacheHelper.GetCurrentSiteSettings();
            if (siteSettings == null) { return; }

            teaserFileBaseUrl = WebUtils.GetSiteRoot()
                                + "/Data/Sites/" + siteSettings.SiteId
                                + "/estoreproductpreviewfiles/";

            // The no-product panel shows whenever the message setting is not null, whether or not
            // any products exist.
            pnlNoProduct.Visible = config.NoProductMessageSetting != null;
            ltrInfo.Text = config.NoProductMessageSetting;

            // Both category lists load on every request for GetHtmlTree. The flat list holds every
            // category with its Parent id.
            lstAllCategory = categoryrep.GetTreeBySite(siteSettings.SiteGuid);
            lstParentCategory = categoryrep.GetFirstCategoryBySite(siteSettings.SiteGuid);
            tmpList = new List<ud_eStoreCategoryList>();
        }


        private bool ParamsAreValid()
        {
            if (store == null) { return false; }
            if (pageId == -1) { return false; }
            if (moduleId == -1) { return false; }

            return true;

        }
        #endregion
        #region GetTree

        /// <summary>
        /// Renders top-level categories as "&lt;li&gt;id-name&lt;/li&gt;"; for example, 3 and Shoes
        /// give "&lt;li&gt;3-Shoes&lt;/li&gt;". Each item is followed by a nested list of its
        /// children.
        /// </summary>
        protected string GetHtmlTree(int displayMode)
        {
            //-> {catID, catName}
            
                StringBuilder html = new StringBuilder(5000);

                html.Append("<ul>");

                foreach (var item in lstParentCategory)
                {
                    html.Append("<li>");
                    // Invariant culture keeps ids as plain digits whatever the request culture.
                    html.Append(item.CategoryID.ToString(CultureInfo.InvariantCulture));
                    html.Append("-");
                    html.Append(item.Name);
                    html.Append("</li>");

                    RecursiveProductTreeHtmlLoop(html, item.CategoryID, lstAllCategory, displayMode);

                }
                html.Append("</ul>");

                return html.ToString();
           
        }
       


        /// <summary>
        /// Children are the entries whose Parent equals parentId, and a &lt;ul&gt; is written even
        /// when there are none. A category that is its own ancestor recurses until the stack
        /// overflows.
        /// </summary>
        private void RecursiveProductTreeHtmlLoop(StringBuilder htmlProductTree, int parentId
                                                , List<ud_eStoreCategoryList> allCategory
                                                , int displayMode)
        {
            var lstsubCategory = allCategory.Where(p => p.Parent == parentId);

            htmlProductTree.Append("<ul>");
            foreach (var row in lstsubCategory)
            {
                htmlProductTree.Append("<li>");
                htmlProductTree.Append(row.CategoryID.ToString(CultureInfo.InvariantCulture));
                htmlProductTree.Append("-");
                htmlProductTree.Append(row.Name);
                htmlProductTree.Append("</li>");
                RecursiveProductTreeHtmlLoop(htmlProductTree, row.CategoryID, allCategory, displayMode);
            }
            htmlProductTree.Append("</ul>");

        }
        #endregion
    }
}

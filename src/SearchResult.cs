/*
 * Lists store products that match a keyword, category, manufacturer and price range, sorts them by
 * a dropdown choice and splits them into pages. On the first request Page_Load calls BindProducts,
 * so the filter properties must be set before Load. BindProducts asks eStoreDB for every match and
 * the total count, orders the whole list with ApplySearch, takes one page and binds it to the
 * repeater, then sizes the pager. Sort changes and pager clicks both rebind through BindProducts,
 * and the pager's CurrentIndex holds the page between postbacks. The public helpers turn product
 * values into display text, image URLs and property HTML.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Web.Controls;
using System.Collections.Generic;
using ud_Utilities;
using System.IO;


namespace eStore.UI
{
    public class SearchResult : UserControl
    {
        private Store store;
        protected UpdatePanel upSort;
        protected SiteLabel slSort;
        protected DropDownList ddlSort;
        protected UpdatePanel upItems;
        protected Repeater rptItems;
        protected Panel pnlPager;
        protected CutePager cpItems;
        protected Panel pnlNoProduct;
        protected Literal ltrInfo;

        private string imageSiteRoot;
        private bool enableRatings;
        private bool enableRatingComments;
        private System.Collections.Hashtable settings;

        /// <summary>
        /// LoadSettings reads this from the pagenumber query value, but BindProducts overwrites it
        /// with the pager's CurrentIndex before using it.
        /// </summary>
        private int pageId = -1;
        private int moduleId = -1;
        private int pageNumber = 1;
        private int totalPages = 1;
        /// <summary>
        /// Only a starting value: BindProducts replaces it with config.PageSizeSetting on every
        /// bind.
        /// </summary>
        private int pageSize = 9;
        private string siteRoot = string.Empty;
        /// <summary>
        /// Stays empty when LoadSettings finds no site settings; otherwise it holds the site's
        /// preview-file folder URL.
        /// </summary>
        protected string teaserFileBaseUrl = string.Empty;
        private System.Globalization.CultureInfo currencyCulture = System.Globalization.CultureInfo.CurrentCulture;
        /// <summary>
        /// Built with no module settings, so it holds defaults unless a caller assigns Config.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        private int categoryID = -1;
        private readonly eStoreDB repository = new eStoreDB();
        private int searchModuleId = -1;
        private int searchCategoryId = -1;
        private int searchTypeId = -1;
        private string searchTerm = string.Empty;
        private string strKeyword = string.Empty;
        /// <summary>
        /// The filter fields start at -1 or empty. The search module sends sp=-1&amp;ep=-1 for its
        /// any-price option.
        /// </summary>
        private int searchCategory = -1;
        private string strManufacture = string.Empty;
        private decimal startPrice = -1;
        private decimal endPrice = -1;


        #region Properties

        public int SearchModuleId
        {
            get { return searchModuleId; }
            set { searchModuleId = value; }
        }        

        public int SearchCategoryId
        {
            get { return searchCategoryId; }
            set { searchCategoryId = value; }
        }
       
        public int SearchTypeId
        {
            get { return searchTypeId; }
            set { searchTypeId = value; }
        }

        public string ImageSiteRoot
        {
            get { return imageSiteRoot; }
            set { imageSiteRoot = value; }
        }       

        public string SearchTerm
        {
            get { return searchTerm; }
            set { searchTerm = value; }
        }        
      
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
       
        public string SiteRoot
        {
            get { return siteRoot; }
            set { siteRoot = value; }
        }

        public System.Globalization.CultureInfo CurrencyCulture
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

        public System.Collections.Hashtable Settings
        {
            get { return settings; }
            set { settings = value; }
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
      
        public decimal StartPrice
        {
            get { return startPrice; }
            set { startPrice = value; }
        }
      
        public decimal EndPrice
        {
            get { return endPrice; }
            set { endPrice = value; }
        }      
      
        public string StrKeyword
        {
            get { return strKeyword; }
            set { strKeyword = value; }
        }      
       
        public string StrManufacture
        {
            get { return strManufacture; }
            set { strManufacture = value; }
        }
      
        public int SearchCategory
        {
            get { return searchCategory; }
            set { searchCategory = value; }
        }      
        #endregion


        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            // View state is forced on so the sort items added on the first request are still in
            // the dropdown on postbacks.
            this.Page.EnableViewState = true;
            LoadSettings();
            PopulateLabel();

            // Sort items are added only on the first request, because adding them on every
            // postback would repeat each option. Later binds come from the sort and pager events.
            if (!Page.IsPostBack)
            {

                BindSortPlace();                
                BindProducts();                


            }

        }



        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);


            this.Load += new EventHandler(this.Page_Load);           
            // The pager raises Command with the target page in CommandArgument, which
            // cpItems_Command uses to rebind.
            cpItems.Command += new CommandEventHandler(cpItems_Command);
            ddlSort.SelectedIndexChanged += new EventHandler(ddlSort_SelectedIndexChanged);

        }



        /// <summary>
        /// Re-sorts and re-pages the full result set. It then refreshes the items UpdatePanel so
        /// the new order shows in the same async postback.
        /// </summary>
        private void ddlSort_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindProducts();
            upItems.Update();
        }

        private void cpItems_Command(object sender, CommandEventArgs e)
        {
            // The new index is written to the pager because BindProducts reads CurrentIndex, not
            // this local or the pageNumber field.
            int pageNumber = Convert.ToInt32(e.CommandArgument);
            cpItems.CurrentIndex = pageNumber;
            this.BindProducts();
        }

        #endregion

        #region Private Method

        private void PopulateLabel()
        {
        }
       

        /// <summary>
        /// Each value is a key that ApplySearch switches on, so a new option needs a matching case
        /// there. The "---" item has an empty value and keeps the repository's order.
        /// </summary>
        private void BindSortPlace()
        {
            ddlSort.Items.Add(new ListItem("---", string.Empty));
            ddlSort.Items.Add(new ListItem(Resources.eStoreResources.SortPriceAsc,"priceasc"));
            ddlSort.Items.Add(new ListItem(Resources.eStoreResources.SortPriceDesc, "pricedesc"));
            ddlSort.Items.Add(new ListItem(Resources.eStoreResources.SortNameAsc, "nameasc"));
            ddlSort.Items.Add(new ListItem(Resources.eStoreResources.SortNameDesc, "namedesc"));
            ddlSort.Items.Add(new ListItem(Resources.eStoreResources.SortView, "viewmost"));
            ddlSort.Items.Add(new ListItem(Resources.eStoreResources.SortAvailableFirst, "available")); 
        }

        /// <summary>
        /// An empty PriceLabelSetting falls back to the resource label; any other value wins.
        /// </summary>
        public string FormatPriceLabel()
        {
            return config.PriceLabelSetting != string.Empty ? config.PriceLabelSetting : Resources.eStoreResources.ProductPriceLabel;
        }

        /// <summary>
        /// Reorders and never filters. A value with no case leaves the list as returned.
        /// "available" puts the highest MaxPerOrder first. LINQ ordering is stable, so two products
        /// with equal price keep their repository order under priceasc.
        /// </summary>
        private List<ud_eStoreProduct> ApplySearch(List<ud_eStoreProduct> eStoreProducts)
        {
            switch (ddlSort.SelectedValue)
            {
                case "":
                    break;
                case "priceasc":                    
                    eStoreProducts = eStoreProducts.OrderBy(p => p.Price).ToList();                    
                    break;
                case "pricedesc":                    
                    eStoreProducts = eStoreProducts.OrderByDescending(p => p.Price).ToList();                    
                    break;
                case "nameasc":                    
                    eStoreProducts = eStoreProducts.OrderBy(p => p.Name).ToList();                    
                    break;
                case "namedesc":                    
                    eStoreProducts = eStoreProducts.OrderByDescending(p => p.Name).ToList();                    
                    break;
                case "viewmost":                    
                    eStoreProducts = eStoreProducts.OrderByDescending(p => p.ViewCount).ToList();                    
                    break;     
                case "available":                    
                    eStoreProducts = eStoreProducts.OrderByDescending(p => p.MaxPerOrder).ToList();                    
                    break;     
            }
            return eStoreProducts;
        }
 
        private void BindProducts()
        {
            // The page size is read from configuration on each bind, so a settings change applies
            // on the next sort or page click.
            pageSize = config.PageSizeSetting;
            pageNumber = cpItems.CurrentIndex;
            int totalItems;
            // The repository returns every match, not one page, and reports the match count in
            // totalItems.
            List<ud_eStoreProduct> eStoreProducts =
                this.repository.SearcheStoreProduct(
                    strKeyword, searchCategory, strManufacture, startPrice, endPrice, out totalItems);

            
            
            // Sorting comes before paging, so page 2 continues the same order instead of sorting
            // only its own rows.
            eStoreProducts = ApplySearch(eStoreProducts);
            eStoreProducts =this.repository.GetPageByListProduct(eStoreProducts, pageNumber, pageSize);
            rptItems.DataSource = eStoreProducts;
            rptItems.DataBind();

            if (eStoreProducts != null)
            {
                // The pager is shown only when results exceed one page: 9 items at size 9 hide it,
                // 10 items show it.
                cpItems.Visible = totalItems > pageSize;
                // Rounded up, e.g. 20 items at size 9 give 3 pages and 18 items give 2. Divides by
                // zero if the page size setting is 0.
                cpItems.PageCount = (totalItems + pageSize - 1) / pageSize;
                cpItems.ShowFirstLast = true;
            }
            // The no-result panel depends on the repository's total, not on the paged list, and
            // this method never hides it again.
            if (totalItems.Equals(0))
            {
                pnlNoProduct.Visible = true;
                ltrInfo.Text = Resources.eStoreResources.NoSearchResult;
            }

        }

        private readonly DBProperty dbProperty = new DBProperty();
        private readonly DBPropertyValue dbPropertyValue = new DBPropertyValue();

        /// <summary>
        /// Loads the category's property definitions and the product's property values. It returns
        /// one HTML row for the first definition, in category order, that has a value for this
        /// product. It returns an empty string when the category has no properties or none of them
        /// match.
        /// </summary>
        public string BindPropertyInfo(Guid productGuid, int catId)
        {
             var properties = this.dbProperty.GetAllByCategoryID(catId);

             if (properties.Count <= 0)
             {
                 return string.Empty;
             }

             var propertiesValue = this.dbPropertyValue.GetAllByProductGuid(productGuid);
             // The return inside the inner loop ends the method at the first match, so at most one
             // property row is produced.
             foreach (ud_eStoreProperty property in properties)
             {
                 foreach (ud_eStorePropertyValue propertyValue in propertiesValue)
                 {
                     if (propertyValue.PropertyGuid == property.Guid)
                     {
                         // Property name and value go into the HTML encoded.
                         return
                                 @"<div class='settingrow'><p> <span class='title'>" + Server.HtmlEncode(property.Property) +
                                 "</span><span class='value'>" + Server.HtmlEncode(propertyValue.PropertyValue) + "</span></p></div>";
                     }
                 }
             }
             return string.Empty;
        }

        /// <summary>
        /// Builds a product image URL from ImageSiteRoot, the eStoreImagesFolder app setting and
        /// the file name. If the file is not on disk, it points at no-image.jpg in the same folder.
        /// A null argument gives an empty string, and a non-string argument fails the cast.
        /// </summary>
        public string ShowImage(object imageUrl)
        {
            string imageUrlString = string.Empty;

            if (imageUrl != null)
            {
                string imageUrlFile = (string)imageUrl;
                // The folder setting is joined straight to the file name, so it must end with its
                // own slash.
                imageUrlString = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + imageUrlFile; 
                
                string physicalImagePath = Request.PhysicalApplicationPath
                                           + ConfigurationManager.AppSettings["eStoreImagesFolder"] + imageUrlFile;
                // Forward slashes become backslashes so that File.Exists is given a Windows path
                // under the application's physical root.
                physicalImagePath = physicalImagePath.Replace("/", "\\");
                
               
                if (!File.Exists(physicalImagePath))
                {
                    imageUrlString = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] +
                                     "no-image.jpg";
                }
               
            }

            return imageUrlString;
        }
        
        private void LoadSettings()
        {
            // Keeps 1 when the query string has no usable pagenumber.
            this.pageNumber = WebUtils.ParseInt32FromQueryString("pagenumber", pageNumber);

            // The media player script is turned on only when the hosting page is a mojoBasePage.
            if (this.Page is mojoBasePage)
            {
                mojoBasePage landingPage = this.Page as mojoBasePage;
                landingPage.ScriptConfig.IncludeYahooMediaPlayer = true;
            }

            SiteSettings siteSettings = CacheHelper.GetCurrentSiteSettings();

            if (siteSettings == null)
            {
                return;
            }

            // For site id 3 this gives the site root followed by
            // /Data/Sites/3/estoreproductpreviewfiles/.
            teaserFileBaseUrl = WebUtils.GetSiteRoot() + "/Data/Sites/"
                                + siteSettings.SiteId.ToInvariantString() + "/estoreproductpreviewfiles/";
        }
        #endregion

        /// <summary>
        /// Length is measured on the text with markup removed, but the excerpt is cut from the
        /// original. A 250-character visible text with a 200 limit is shortened; a 150-character
        /// text comes back unchanged.
        /// </summary>
        protected string FormatDescription(string description)
        {
            if (SecurityHelper.RemoveMarkup(description).Length > config.DescriptionLengthSetting)
            {
                description = UIHelper.CreateExcerpt(description, config.DescriptionLengthSetting);
            }
            return description;
        }
    }
}

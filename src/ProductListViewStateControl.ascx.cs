/*
 * Renders a paged, sortable list of store products for one module. The list can be narrowed by
 * category and by property filters from the query string, and a breadcrumb trail shows the active
 * filters. Page_Load reads query values and settings; on the first request only, it fills the
 * page-size and sort lists, binds the products and registers the view-mode script, and after that
 * the drop-down and pager handlers rebind. BindProducts is the single binding path: it picks the
 * product source, sorts the whole list, cuts out one page and binds the repeater, sharing
 * pageNumber, pageSize and the product list through fields. Store, PageId and ModuleId must be set
 * before Load or nothing is bound, and the public and protected string helpers format per-product
 * fragments such as property tables, image URLs and excerpts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using Resources;

namespace eStore.UI
{
    public class ProductListViewStateControl : System.Web.UI.UserControl
    {
        protected Panel pnlProducts;

        protected Panel pnlBreadcrumb;

        protected Literal ltrBreadcrumb;

        protected UpdatePanel upSort;

        protected Literal ltrPageSize;

        protected DropDownList ddlPageSize;

        protected SiteLabel slSort;

        protected DropDownList ddlSort;

        protected Literal ltrViewMode;

        protected Literal ltrItemsCount;

        protected UpdatePanel upItems;

        protected Panel pnlPagerTop;

        protected CutePager cpItemsTop;

        protected Repeater rptItems;

        protected Panel pnlPager;

        protected CutePager cpItems;

        protected UpdateProgress updateProgress;

        protected UpdateProgress updateProgressSort;

        protected Panel pnlNoProduct;

        protected Literal ltrInfo;

        /// <summary>
        /// Both ids start at -1 as a "not set" mark, and ParamsAreValid refuses to bind while
        /// either is still -1. They also go into the breadcrumb and filter URLs and, with
        /// pureModuleId and categoryID, into the cache keys.
        /// </summary>
        private int pageId = -1;

        private int moduleId = -1;

        private int purePageId = -1;

        private int pureModuleId = -1;

        /// <summary>
        /// Page to show, where 1 is the first page. It is taken from the pagenumber query value,
        /// then replaced by the pager index on postback events, and BindProducts resets it to 1
        /// when it runs past the last page.
        /// </summary>
        private int pageNumber = 1;

        /// <summary>
        /// This default only matters until BindProducts runs, which replaces it with the selected
        /// page-size entry or, if that is not a number, with config.PageSizeSetting.
        /// </summary>
        private int pageSize = 6;

        private string siteRoot = System.String.Empty;

        private string imageSiteRoot;

        private CultureInfo currencyCulture = CultureInfo.CurrentCulture;

        private bool enableRatings;

        private bool enableRatingComments;

        /// <summary>
        /// Its flags decide the product source, the pager visibility, the page-size entries, the
        /// price label and the description length.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();

        private Hashtable settings;

        private Store store;

        /// <summary>
        /// Holds the full list until BindProducts cuts it to one page; after that it holds only the
        /// bound page.
        /// </summary>
        private List<ud_eStoreProduct> eStoreProducts;

        /// <summary>
        /// LoadSettings overwrites this from the eStoreUseCache app setting whenever site settings
        /// are found, leaving it false if the setting is missing or not a boolean.
        /// </summary>
        private bool useCache = false;

        /// <summary>
        /// Above zero it selects the category source and, together with isFilter, shows the
        /// breadcrumb panel.
        /// </summary>
        private int categoryID = -1;

        private readonly eStoreDB repository = new eStoreDB();

        /// <summary>
        /// pName and pValue hold the raw pname and pvalue query strings, pipe-separated lists that
        /// BindProducts reads by position.
        /// </summary>
        private string pName = System.String.Empty;

        private string pValue = System.String.Empty;

        private string categoryName = System.String.Empty;

        private readonly DBProperty dbProperty = new DBProperty();

        private readonly DBPropertyValue dbPropertyValue = new DBPropertyValue();

        /// <summary>
        /// Filters are applied only when this is true and pname is not empty; otherwise the
        /// unfiltered sources are used.
        /// </summary>
        private bool isFilter = false;

        /// <summary>
        /// Set in LoadSettings from the current page; BindProducts reads its Url and PageName for
        /// the first link of the breadcrumb.
        /// </summary>
        private mojoPortal.Business.PageSettings pageSettings;

        /// <summary>
        /// Prefix placed before the images folder in the URLs that ShowImage builds.
        /// </summary>
        public string ImageSiteRoot
        {
            get { return imageSiteRoot; }
            set { imageSiteRoot = value; }
        }

        /// <summary>
        /// LoadSettings passes the current value as the fallback when reading the catid query
        /// value.
        /// </summary>
        public int CategoryID
        {
            get
            {
                return categoryID;
            }
            set
            {
                categoryID = value;
            }
        }

        public int PageId
        {
            get
            {
                return pageId;
            }
            set
            {
                pageId = value;
            }
        }

        public int ModuleId
        {
            get
            {
                return moduleId;
            }
            set
            {
                moduleId = value;
            }
        }

        public int PurePageId
        {
            get
            {
                return purePageId;
            }
            set
            {
                purePageId = value;
            }
        }

        public int PureModuleId
        {
            get
            {
                return pureModuleId;
            }
            set
            {
                pureModuleId = value;
            }
        }

        /// <summary>
        /// get or set store instance
        /// </summary>
        public Store Store
        {
            get
            {
                return store;
            }
            set
            {
                store = value;
            }
        }

        /// <summary>
        /// get or set Site Root eg ~/ or /foldername/
        /// </summary>
        public string SiteRoot
        {
            get
            {
                return siteRoot;
            }
            set
            {
                siteRoot = value;
            }
        }

        /// <summary>
        /// get or set currency culture
        /// </summary>
        public CultureInfo CurrencyCulture
        {
            get
            {
                return currencyCulture;
            }
            set
            {
                currencyCulture = value;
            }
        }

        /// <summary>
        /// get or set rating enable
        /// </summary>
        public bool EnableRatings
        {
            get { return enableRatings; }
            set { enableRatings = value; }
        }

        /// <summary>
        /// get or set comment rating enable
        /// </summary>
        public bool EnableRatingComments
        {
            get { return enableRatingComments; }
            set { enableRatingComments = value; }
        }

        /// <summary>
        /// get or set the use cache
        /// </summary>
        public bool UseCache
        {
            get
            {
                return useCache;
            }
            set
            {
                useCache = value;
            }
        }

        /// <summary>
        /// get or set hashtable of feature settings
        /// </summary>
        public Hashtable Settings
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        public eStoreConfiguration Config
        {
            get
            {
                return config;
            }
            set
            {
                config = value;
            }
        }

        /// <summary>
        /// BindProducts replaces this from the page-size list, so a value set here does not decide
        /// the page size of a bind.
        /// </summary>
        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
            }
        }

        /// <summary>
        /// Used as the text of the category link in the breadcrumb.
        /// </summary>
        public string CategoryName
        {
            get
            {
                return categoryName;
            }
            set
            {
                categoryName = value;
            }
        }

        public bool IsFilter
        {
            get
            {
                return isFilter;
            }
            set
            {
                isFilter = value;
            }
        }

        #region events
        /// <summary>
        /// Handlers are attached in Init so they are in place before postback events are raised.
        /// Both drop-downs share one handler and both pagers share another, so each pair behaves
        /// the same.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

            this.Load += new EventHandler(this.Page_Load);
            ddlSort.SelectedIndexChanged += new EventHandler(ddl_SelectedIndexChanged);
            ddlPageSize.SelectedIndexChanged += new EventHandler(ddl_SelectedIndexChanged);
            cpItems.Command += new CommandEventHandler(cpItems_Command);
            cpItemsTop.Command += new CommandEventHandler(cpItems_Command);
        }

        /// <summary>
        /// Sort and page-size changes share this handler. The list is rebound at the page the pagers
        /// show, and the items panel is updated explicitly so the rebound list is sent in the
        /// partial response.
        /// </summary>
        private void ddl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Takes the bottom pager's index, which cpItems_Command keeps equal to the top one.
            // BindProducts resets it to 1 if the new page size leaves fewer pages.
            pageNumber = cpItems.CurrentIndex;
            BindProducts();
            upItems.Update();
        }

        private void cpItems_Command(object sender, CommandEventArgs e)
        {
            // The pager passes the chosen page number as its command argument. Both pagers are set
            // to it so they stay in step, and pageNumber carries it into BindProducts.
            int currentPageNumber = Convert.ToInt32(e.CommandArgument);
            cpItems.CurrentIndex = currentPageNumber;
            cpItemsTop.CurrentIndex = currentPageNumber;
            pageNumber = currentPageNumber;
            BindProducts();
        }

        #endregion

        #region Page Load

        protected void Page_Load(Object sender, EventArgs e)
        {
            // View state has to be on so that the page-size and sort items, which are added only
            // on the first request, are still there on postbacks.
            this.Page.EnableViewState = true;

            // LoadSettings runs first because PopulateLabels and BindProducts read the category,
            // filter and cache values it sets.
            LoadSettings();
            PopulateLabels();

            // Postbacks skip this block; rebinding then happens only through the drop-down and
            // pager handlers.
            if (!Page.IsPostBack && ParamsAreValid())
            {
                BindPageSizeMode();
                BindSortPlace();
                BindProducts();
                SetupScript();
            }
        }

        private void PopulateLabels()
        {
            // Appends the module id to the CSS class, so several instances on one page can be
            // styled apart. A postback gets the class back from view state.
            if (!Page.IsPostBack)
                pnlProducts.CssClass += " wrapper estore" + moduleId;
            // The breadcrumb panel shows only for a filtered category view, for example catid=5
            // with IsFilter set.
            pnlBreadcrumb.Visible = (categoryID > 0 && isFilter);
        }
        #endregion

        #region Bind Method

        private void BindPageSizeMode()
        {
            // Entries are spaced 2 × PageSizeMode apart around PageSizeSetting. Example: a setting
            // of 12 with mode 3 gives a middle of 4; the lower loop yields (4-2)*3 = 6 and drops 0
            // and negatives, then 12 is added, then the upper loop adds 18, 24, 30, 36 and 42.
            // Because of integer division, a setting of 10 with mode 3 gives 3, 10, 15, 21, 27,
            // 33, 39.
            int middlePageSizeSetting = config.PageSizeSetting / config.PageSizeMode;


            if (config.PageSizeMode.ToString() != string.Empty)
            {
                // Counting i down from 5 puts the smaller sizes first, so the list comes out in
                // ascending order.
                for (int i = 5; i > 0; i--)
                {
                    int pageSizeToAdd = (middlePageSizeSetting - 2 * i) * config.PageSizeMode;
                    if (pageSizeToAdd > 0)
                    {
                        ddlPageSize.Items.Add(new ListItem(pageSizeToAdd.ToString()));
                    }

                }
                ddlPageSize.Items.Add(new ListItem(config.PageSizeSetting.ToString()));
                for (int j = 1; j < 6; j++)
                {
                    int pageSizeToAdd = (middlePageSizeSetting + 2 * j) * config.PageSizeMode;
                    ddlPageSize.Items.Add(new ListItem(pageSizeToAdd.ToString()));

                }
            }
            // The configured size becomes the selected entry, so the first bind uses it as the
            // page size.
            ddlPageSize.ClearSelection();
            ddlPageSize.Items.FindByValue(config.PageSizeSetting.ToString()).Selected = true;
        }

        /// <summary>
        /// Builds a string of bracketed parts (cssheader, cssbody, header, body) whose body is an
        /// HTML table of the product's property values followed by its price. It returns empty if
        /// any argument is null, and a guid that is not in Guid format makes the Guid constructor
        /// throw.
        /// </summary>
        public string GetPropertyInfo(object guid, object name, object price)
        {
            if (guid == null || name == null || price == null)
                return string.Empty;
            Guid productID = new Guid(guid.ToString());

            List<ud_eStorePropertyValue> listPropertyValues = dbPropertyValue.GetAllByProductGuid(productID);
            // Sorting by property guid gives the rows the same order from one call to the next.
            listPropertyValues = listPropertyValues.OrderBy(p => p.PropertyGuid).ToList();
            StringBuilder sb = new StringBuilder();

            sb.Append("cssheader=[boxover-cssheader] cssbody=[boxover-cssbody] header=[" + name + "] body=[");
            sb.Append("<table>");
            sb.Append("<tr>");
            sb.Append("<th colspan='2'>");
            sb.Append(name);
            sb.Append("</th></tr>");
            foreach (ud_eStorePropertyValue prop in listPropertyValues)
            {
                // Each value costs one property lookup. A value whose property does not resolve,
                // or whose text is empty, gets no row.
                ud_eStoreProperty thisProperty = dbProperty.GetOne(prop.PropertyGuid);
                if (thisProperty == null || prop.PropertyValue == string.Empty)
                    continue;

                sb.Append("<tr>");
                sb.Append("<td class='property'>");
                sb.Append(HttpUtility.HtmlEncode(thisProperty.Property));
                sb.Append("</td>");
                sb.Append("<td class='value'>");
                sb.Append(HttpUtility.HtmlEncode(prop.PropertyValue));
                sb.Append("</td>");
                sb.Append("</tr>");

            }

            // bind price also
            sb.Append(@"<tr><td class='property'>");
            sb.Append(eStoreResources.ProductPrice);
            sb.Append("</td>");
            sb.Append("<td class='value'>");
            // A price that does not parse leaves 0, so it shows the CallBack text just as a zero
            // price does. For example, "15" shows a formatted price, while "0" or "n/a" shows
            // CallBack.
            decimal priceResult;
            decimal.TryParse(price.ToString(), out priceResult);
            sb.Append(priceResult > 0 ? StoreHelper.FormatPrice(priceResult.ToString(), currencyCulture) : eStoreResources.CallBack);
            sb.Append("</td></tr>");

            sb.Append("</table>]");

            return sb.ToString();
        }

        /// <summary>
        /// The script runs on document ready and sizes the progress overlay to the content height.
        /// It then wires the three view-mode icons so a click marks that icon, clears the other two
        /// and sets the matching mode class on the .items siblings of the icon's .navi container.
        /// </summary>
        private void SetupScript()
        {
            StringBuilder viewModeScript = new StringBuilder();
            viewModeScript.Append("<script type='text/javascript'>");
            viewModeScript.Append("$(document).ready(function(){");
            viewModeScript.Append("$('#" + pnlProducts.ClientID + " .updateprogress').height($('#" + pnlProducts.ClientID + " .content').height());");

            viewModeScript.Append("$('.estoremain .detailicon').click(function(){");
            viewModeScript.Append("$(this).addClass('detailiconclick');");
            viewModeScript.Append("$('.estoremain .gridicon').removeClass('gridiconclick');");
            viewModeScript.Append("$('.estoremain .biggridicon').removeClass('biggridiconclick');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').addClass('detailmode');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').removeClass('gridmode');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').removeClass('biggridmode');");
            viewModeScript.Append("$('.estoremain .detailmode .productitem:first').addClass('firstitem');");
            viewModeScript.Append("});");
            viewModeScript.Append("$('.estoremain .gridicon').click(function(){");
            viewModeScript.Append("$(this).addClass('gridiconclick');");
            viewModeScript.Append("$('.estoremain .detailicon').removeClass('detailiconclick');");
            viewModeScript.Append("$('.estoremain .biggridicon').removeClass('biggridiconclick');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').removeClass('detailmode');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').addClass('gridmode');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').removeClass('biggridmode');");
            viewModeScript.Append("});");
            viewModeScript.Append("$('.estoremain .biggridicon').click(function(){");
            viewModeScript.Append("$(this).addClass('biggridiconclick');");
            viewModeScript.Append("$('.estoremain .detailicon').removeClass('detailiconclick');");
            viewModeScript.Append("$('.estoremain .gridicon').removeClass('gridiconclick');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').removeClass('detailmode');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').removeClass('gridmode');");
            viewModeScript.Append("$(this).parents('.navi').siblings('.items').addClass('biggridmode');");
            viewModeScript.Append("});");
            viewModeScript.Append("});");
            viewModeScript.Append("</script>");

            // The key is registered against the Page type, so only one instance per page registers
            // it, and the height line uses that instance's panel id. The icon selectors are
            // page-wide, so icon highlighting spans all instances.
            if (!Page.ClientScript.IsStartupScriptRegistered(typeof(Page), "estoremainscript"))
            {
                Page.ClientScript.RegisterStartupScript(typeof(Page), "estoremainscript", viewModeScript.ToString());
            }
        }

        private void BindSortPlace()
        {
            // The values must match the cases in ApplySearch; the empty first entry means no
            // ordering.
            ddlSort.Items.Add(new ListItem("---", string.Empty));
            ddlSort.Items.Add(new ListItem(eStoreResources.SortPriceAsc, "priceasc"));
            ddlSort.Items.Add(new ListItem(eStoreResources.SortPriceDesc, "pricedesc"));
            ddlSort.Items.Add(new ListItem(eStoreResources.SortNameAsc, "nameasc"));
            ddlSort.Items.Add(new ListItem(eStoreResources.SortNameDesc, "namedesc"));
            ddlSort.Items.Add(new ListItem(eStoreResources.SortView, "viewmost"));
            ddlSort.Items.Add(new ListItem(eStoreResources.SortAvailableFirst, "available"));
        }

        /// <summary>
        /// Sorts the whole list before paging, so the order runs across pages. Each case builds a
        /// new list with ToList, so a cached list is not reordered, while the empty case returns
        /// the same list. OrderBy is stable, so ties keep the repository order.
        /// </summary>
        private List<ud_eStoreProduct> ApplySearch(List<ud_eStoreProduct> listeStoreProducts)
        {
            switch (ddlSort.SelectedValue)
            {
                case "":
                    break;
                case "priceasc":
                    listeStoreProducts = listeStoreProducts.OrderBy(p => p.Price).ToList();
                    break;
                case "pricedesc":
                    listeStoreProducts = listeStoreProducts.OrderByDescending(p => p.Price).ToList();
                    break;
                case "nameasc":
                    listeStoreProducts = listeStoreProducts.OrderBy(p => p.Name).ToList();
                    break;
                case "namedesc":
                    listeStoreProducts = listeStoreProducts.OrderByDescending(p => p.Name).ToList();
                    break;
                case "viewmost":
                    listeStoreProducts = listeStoreProducts.OrderByDescending(p => p.ViewCount).ToList();
                    break;
                case "available":
                    // "Available first" is taken here to mean the largest MaxPerOrder first.
                    listeStoreProducts = listeStoreProducts.OrderByDescending(p => p.MaxPerOrder).ToList();
                    break;

            }
            return listeStoreProducts;
        }

        /// <summary>
        /// Returns the image URL under ImageSiteRoot and the eStoreImagesFolder setting, and checks
        /// the same relative path on disk under the application root. A file that is not there
        /// gives the folder's no-image.jpg, and a null argument gives an empty string.
        /// </summary>
        public string ShowImage(object imageUrl)
        {
            string result = string.Empty;
            if (imageUrl != null)
            {
                string imageFileName = (string)imageUrl;
                result = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + imageFileName;
                string imagePath = Request.PhysicalApplicationPath + ConfigurationManager.AppSettings["eStoreImagesFolder"] + imageFileName;
                // Forward slashes in the folder setting or file name are turned into backslashes
                // for the file check only; the URL keeps them.
                imagePath = imagePath.Replace("/", @"\");
                if (!File.Exists(imagePath))
                {
                    result = ImageSiteRoot + "/" + ConfigurationManager.AppSettings["eStoreImagesFolder"] + "no-image.jpg";
                }
            }

            return result;
        }

        public string FormatPriceLabel()
        {
            // An empty PriceLabelSetting falls back to the resource label.
            return (config.PriceLabelSetting != string.Empty ? config.PriceLabelSetting : eStoreResources.ProductPriceLabel);
        }

        private void BindProducts()
        {
            // On the first request BindPageSizeMode has selected PageSizeSetting, so both paths
            // normally agree; the fallback covers an empty or non-numeric selection.
            if (!int.TryParse(ddlPageSize.SelectedValue, out pageSize))
            {
                pageSize = config.PageSizeSetting;
            }
            int totalRecords = 0;

            if (useCache)
            {
                // The key joins the category id and the module ids, so each category and module
                // pair keeps its own list. A hit here skips the repository calls in the unfiltered
                // branch.
                eStoreProducts = Cache["listProducts" + categoryID + "_" + moduleId + "_" + pureModuleId] as List<ud_eStoreProduct>;
            }

            // The breadcrumb is built afresh on every bind.
            ltrBreadcrumb.Text = "<a class='bread breadhome' href='" + siteRoot + pageSettings.Url.Replace("~", "") + "'>" + pageSettings.PageName + "</a>";
            // The category link carries only pageid, mid and catid, so following it drops every
            // filter.
            ltrBreadcrumb.Text += " >> <a class='bread' href='" + siteRoot + "/eStore/ProductList.aspx?pageid=" + pageId + "&mid=" + moduleId + "&catid=" + categoryID + "'>" + categoryName + "</a>";
            // Filters arrive as pipe-separated parallel lists. pname holds property guids and
            // pvalue holds values at the same positions.
            if (pName != string.Empty && isFilter)
            {
                string[] arrFields = pName.Split('|');
                string[] arrValues = pValue.Split('|');
                string fName = string.Empty;
                string fValue = string.Empty;
                Dictionary<string, string> filterDictionary = new Dictionary<string, string>();
                // Example: pname g1|g2|g3 with pvalue red|L|cotton. At i = 1 the remove link keeps
                // g1|g3 and red|cotton, while fName has grown to g1|g2, so the crumb links to the
                // filter up to that point. The last position gets a plain crumb with only its
                // remove link.
                for (int i = 0; i < arrFields.Count(); i++)
                {
                    // A segment that is no Guid, lacks its value or repeats a property is skipped.
                    Guid fGuid;
                    if (!Guid.TryParse(arrFields[i], out fGuid) || i >= arrValues.Length || filterDictionary.ContainsKey(arrFields[i]))
                        continue;
                    string baseUrl = siteRoot + "/eStore/ProductList.aspx?pageid=" + pageId + "&mid=" + moduleId + "&catid=" + categoryID;
                    // The remove link drops position i from the raw lists, so segments skipped
                    // above remain in it.
                    string removeFilterUrl = baseUrl +
                               "&pname=" + string.Join("|", arrFields.Where((f, k) => k != i)) +
                               "&pvalue=" + string.Join("|", arrValues.Where((v, k) => k != i));
                    fName += ("|" + arrFields[i]);
                    fValue += ("|" + arrValues[i]);
                    // The first kept segment leaves a leading pipe, which these checks strip.
                    if (fName[0] == '|')
                    {
                        fName = fName.Remove(0, 1);
                    }
                    if (fValue[0] == '|')
                    {
                        fValue = fValue.Remove(0, 1);
                    }
                    string makeUrl = baseUrl + "&pname=" + fName + "&pvalue=" + fValue;

                    ud_eStoreProperty fProperty = dbProperty.GetOne(fGuid);
                    string encodedValue = HttpUtility.HtmlEncode(arrValues[i]);
                    string encodedRemoveFilterUrl = HttpUtility.HtmlEncode(removeFilterUrl);
                    // The test is against the last raw position, so if that segment was skipped,
                    // no crumb is left unlinked.
                    if (i == arrFields.Count() - 1)
                    {
                        ltrBreadcrumb.Text += " >> <a class='unselectedcrumb'>" + HttpUtility.HtmlEncode(fProperty.Property) + ": " + encodedValue + "</a><sup> (<a class='selectedcrumb' href='" + encodedRemoveFilterUrl + "'>x</a>) </sup>";
                    }
                    else
                    {
                        ltrBreadcrumb.Text += " >> <a class='selectedcrumb' href='" + HttpUtility.HtmlEncode(makeUrl) + "'>" + HttpUtility.HtmlEncode(fProperty.Property) + ": " + encodedValue + "</a><sup> (<a class='selectedcrumb' href='" + encodedRemoveFilterUrl + "'>x</a>) </sup>";
                    }

                    filterDictionary.Add(arrFields[i], arrValues[i]);

                }

                // products with filter
                eStoreProducts = repository.GetAllProductByPropertyValue(store.Guid, categoryID, filterDictionary);

                // With filters, the total is the length of the returned list.
                totalRecords = eStoreProducts.Count;

            }
            else
            {
                // A cache hit skips this block. The sources are tried in a fixed order: special,
                // most viewed, donation, new, then the category when catid is above 0, else every
                // product; the first config flag that is set wins.
                if (eStoreProducts == null)
                {
                    if (config.ShowSpecialProductsSetting)
                    {
                        eStoreProducts = repository.GeteStoreSpecialProduct(store.Guid, out totalRecords);
                    }
                    else if (config.ShowMostViewSetting)
                    {
                        eStoreProducts = repository.GeteStoreMostViewItems(store.Guid, out totalRecords);
                    }
                    else if (config.ShowDonationProductsSetting)
                    {
                        eStoreProducts = repository.GeteStoreDonationItems(store.Guid, out totalRecords);
                    }
                    else if (config.ShowNewProductsSetting)
                    {
                        eStoreProducts = repository.GeteStoreNewProduct(store.Guid, out totalRecords);
                    }
                    else if (categoryID > 0)
                    {
                        eStoreProducts = repository.GeteStoreProductByCatID(store.Guid, categoryID, out totalRecords);
                    }
                    else
                    {
                        eStoreProducts = repository.GeteStoreProduct(store.Guid, out totalRecords);
                    }
                    // Entries are written with the Cache indexer, so this code gives them no
                    // expiry or dependency. The total goes in its own key next to the list.
                    if (useCache)
                    {
                        Cache["listProducts" + categoryID + "_" + moduleId + "_" + pureModuleId] = eStoreProducts;
                        Cache["totalRecords" + categoryID + "_" + moduleId + "_" + pureModuleId] = totalRecords;
                    }
                }
                else
                {
                    if (useCache)
                    {
                        // Reached only on a cache hit. The total is stored next to the list; the
                        // list's own count, which it equals, stands in when that entry is gone.
                        totalRecords = Convert.ToInt32(Cache["totalRecords" + categoryID + "_" + moduleId + "_" + pureModuleId] ?? eStoreProducts.Count);
                    }
                }
            }

            if (eStoreProducts != null)
            {
                // The count shown is the total over all pages, not the length of the current page.
                ltrItemsCount.Text = string.Format(eStoreResources.ItemsCount, "<span class='value'>" + totalRecords + "</span>");
                ltrViewMode.Text = "<div class='floatleft'>" + eStoreResources.ViewMode + "</div><span class='icon detailicon'></span><span class='icon gridicon'></span><span class='icon biggridicon'></span>";
                ltrPageSize.Text = eStoreResources.PageSizeSetting;

                // Rounds up without floating point. For example, 13 records at 6 per page give
                // 12/6+1 = 3 pages, 12 records give 2, and 0 records give 1 because -1/6 truncates
                // to 0.
                int totalpages = (totalRecords - 1) / pageSize + 1;
                // A page index left over from a larger list or a smaller page size is reset to the
                // first page on both pagers and the list.
                if (totalpages < cpItems.CurrentIndex)
                {
                    cpItems.CurrentIndex = 1;
                    cpItemsTop.CurrentIndex = 1;
                    pageNumber = 1;
                }

                // The pagers show only when there is more than one page: 7 records at 6 per page
                // show them, 6 do not. This replaces the ShowPagerSetting value that LoadSettings
                // gave pnlPager.
                bool show = totalRecords > pageSize;
                pnlPager.Visible = (show);
                pnlPagerTop.Visible = (show);
                cpItems.Visible = (show);
                cpItems.PageCount = totalpages;
                cpItems.ShowFirstLast = true;
                cpItemsTop.Visible = (show);
                cpItemsTop.PageCount = totalpages;
                cpItemsTop.ShowFirstLast = true;

                eStoreProducts = ApplySearch(eStoreProducts);
                // Paging comes after sorting, so each page is a slice of the sorted order.
                eStoreProducts = repository.GetPageByListProduct(eStoreProducts, pageNumber, pageSize);
                rptItems.DataSource = eStoreProducts;
                rptItems.DataBind();
            }

            // found no product
            if (totalRecords.Equals(0))
            {
                pnlNoProduct.Visible = true;
                pnlProducts.Visible = false;
                ltrInfo.Text = eStoreResources.NoProduct;
            }
        }

        /// <summary>
        /// Returns one settingrow for the first property of the category, in the order
        /// GetAllByCategoryID returns them, that the product has a value for. It returns empty when
        /// the category has no properties or none match, and values for properties outside the
        /// category are ignored.
        /// </summary>
        public string BindPropertyInfo(Guid productGuid, int catId)
        {

            List<ud_eStoreProperty> listProperties = dbProperty.GetAllByCategoryID(catId);
            if (listProperties.Count <= 0)
                return string.Empty;

            List<ud_eStorePropertyValue> listPropertyValues = dbPropertyValue.GetAllByProductGuid(productGuid);
            foreach (ud_eStoreProperty property in listProperties)
            {
                foreach (ud_eStorePropertyValue value in listPropertyValues)
                {
                    if (value.PropertyGuid == property.Guid)
                    {
                        return "<div class='settingrow'><p> <span class='title'>" + HttpUtility.HtmlEncode(property.Property) + "</span>" + "<span class='value'>" + HttpUtility.HtmlEncode(value.PropertyValue) + "</span>" + "</p></div>";
                    }
                }
            }
            return string.Empty;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Query values are read with the current field values as fallbacks, so absent parameters
        /// keep the defaults or the values set through properties.
        /// </summary>
        private void LoadSettings()
        {
            pageNumber = WebUtils.ParseInt32FromQueryString("pagenumber", pageNumber);
            categoryID = WebUtils.ParseInt32FromQueryString("catid", categoryID);
            pName = WebUtils.ParseStringFromQueryString("pname", pName);
            pValue = WebUtils.ParseStringFromQueryString("pvalue", pValue);

            if (this.Page is mojoBasePage)
            {
                mojoBasePage basePage = this.Page as mojoBasePage;
                basePage.ScriptConfig.IncludeYahooMediaPlayer = true;
            }

            pageSettings = mojoPortal.Business.WebHelpers.CacheHelper.GetCurrentPage();

            mojoPortal.Business.SiteSettings siteSettings = mojoPortal.Business.WebHelpers.CacheHelper.GetCurrentSiteSettings();
            // Without site settings the method stops here, so pager visibility and useCache keep
            // their earlier values.
            if (siteSettings == null) return;

            pnlPager.Visible = (config.ShowPagerSetting);
            bool.TryParse(ConfigurationManager.AppSettings["eStoreUseCache"], out useCache);
        }

        /// <summary>
        /// Category and filter values are not checked, so a catid of 0 or -1 still binds and falls
        /// through to the other sources.
        /// </summary>
        private bool ParamsAreValid()
        {
            if (store == null)
                return false;

            if (this.pageId == -1)
                return false;

            if (this.moduleId == -1)
                return false;

            return true;
        }

        #endregion

        #region Render

        /// <summary>
        /// Length is measured with markup removed, so tags do not count. Only a longer text is cut
        /// to an excerpt; a shorter one comes back unchanged, markup included.
        /// </summary>
        protected string FormatDescription(string description)
        {
            if ((SecurityHelper.RemoveMarkup(description)).Length > config.DescriptionLengthSetting)
            {
                description = UIHelper.CreateExcerpt(description, config.DescriptionLengthSetting);
            }

            return description;
        }

        #endregion
    }

}

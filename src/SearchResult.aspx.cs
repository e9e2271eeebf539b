/*
 * Serves the store search results page. On init it reads page and module ids and search filters
 * from the query string, and the last search term from session. It rebuilds the module's store
 * configuration and sets up side panels from it. On load it checks view permission and then passes
 * every value to the SearchResult control, which renders the matches. The search box posts back
 * and redirects to this same page with the new keyword in the URL, so each search arrives as a
 * fresh request carrying its filters.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using System.Resources;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.UI;
using mojoPortal.Web.Framework;

namespace eStore.UI
{
    public class SearchResultPage : mojoBasePage
    {
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom moduleTitle;
        protected mojoPanel MojoPanel1;
        protected Panel pnlButton;
        protected WatermarkTextBox txtSearchInput;
        protected mojoButton btnSearch;
        protected SearchResult searchResult;
        protected CornerRounderBottom cbottom1;

        /// <summary>
        /// Both start at -1 and are replaced by the "pageid" and "mid" query values in LoadParams.
        /// The module id drives the settings lookup and the permission checks.
        /// </summary>
        protected int pageId = -1;
        protected int moduleId = -1;

        private int searchCategoryId = -1;
        private int searchModuleId = -1;
        private int searchTypeId = -1;
        private string searchTerm = string.Empty;
        private int pageNumber = 1;

        /// <summary>
        /// Starts with default settings. LoadParams replaces it with one built from the module's
        /// stored settings, and LoadPanels and the results control then read that one.
        /// </summary>
        eStoreConfiguration config = new eStoreConfiguration();

        string searchKeyword = string.Empty;
        int searchCategory = -1;
        string searchManufacture = string.Empty;
        private bool userCanEdit;
        /// <summary>
        /// These two have no initializer, so a request without "sp" or "ep" leaves them at 0. The
        /// search button always sends -1 for both.
        /// </summary>
        int startPrice;
        int endPrice;

        #region Page Events

        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            // LoadParams must run first because it rebuilds config from the module settings, and
            // LoadPanels decides panel visibility from that config.
            LoadParams();
            LoadPanels();

            Load += new EventHandler(Page_Load);
            base.OnInit(e);

            btnSearch.Click += new EventHandler(btnSearch_Click);
        }

        void btnSearch_Click(object sender, EventArgs e)
        {
            // A box holding exactly the hint text is treated as an empty search.
            if (txtSearchInput.Text.Trim() == Resources.eStoreResources.InputSearchKey)
            {
                txtSearchInput.Text = string.Empty;
            }

            // The term is kept in session as well, and LoadParams reads it back as searchTerm on
            // the redirected request, apart from the URL keyword.
            Session["searchterm"] = txtSearchInput.Text.Trim();

            // The keyword goes into the URL encoded. The other filters are
            // reset to their defaults: any category, no manufacturer and no price bounds.
            WebUtils.SetupRedirect(this, SiteRoot + "/eStoreLoader/SearchResult.aspx?pageid=" + pageId.ToString() + "&mid=" + moduleId.ToString() + "&key=" + HttpUtility.UrlEncode(Session["searchterm"].ToString()) + "&sct=-1&mf=&sp=-1&ep=-1");
        }

        private void LoadPanels()
        {
            LoadSideContent(config.ShowLeftPanelSetting, config.ShowRightPanelSetting, config.ShowTopPanelSetting, config.ShowBottomPanelSetting, config.ShowCenterPanelSetting);

        }

        void Page_Load(object sender, EventArgs e)
        {
            Page.EnableViewState = true;
            // Access is checked against the "mid" module before any settings or results are
            // loaded. When it fails, nothing is populated.
            if (!UserCanViewPage(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            LoadSettings();
            PopulateLabels();
            PopulateControls();
        }

        private void PopulateLabels()
        {
            moduleTitle.Header = Resources.eStoreResources.SearchResult;
            this.Title = SiteUtils.FormatPageTitle(siteSettings, Resources.eStoreResources.SearchResult);

            txtSearchInput.Watermark = Resources.eStoreResources.InputSearchKey;
            btnSearch.Text = Resources.eStoreResources.ButtonSearch;
        }

        private void PopulateControls()
        {
            // Two filter sets are handed over: the module, category, type and session term, and
            // the store filters (keyword, category, manufacturer and price range) taken from the
            // redirect URL.
            searchResult.ModuleId = moduleId;
            searchResult.PageId = pageId;
            searchResult.SiteRoot = SiteRoot;
            searchResult.Config = config;
            searchResult.SearchCategoryId = searchCategoryId;
            searchResult.SearchModuleId = searchModuleId;
            searchResult.SearchTerm = searchTerm;
            searchResult.SearchTypeId = searchTypeId;

            searchResult.StrKeyword = searchKeyword;
            searchResult.SearchCategory = searchCategory;
            searchResult.StrManufacture = searchManufacture;
            searchResult.StartPrice = startPrice;
            searchResult.EndPrice = endPrice;

            searchResult.ImageSiteRoot = ImageSiteRoot;
        }

        private void LoadSettings()
        {
            userCanEdit = UserCanEditModule(moduleId);
        }

        #endregion

        #region Load Params

        private void LoadParams()
        {
            // Each field's current value is passed as the fallback, so an absent parameter leaves
            // ids at -1 and the page number at 1.
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);
            pageNumber = WebUtils.ParseInt32FromQueryString("pagenumber", pageNumber);
            searchModuleId = WebUtils.ParseInt32FromQueryString("sm", searchModuleId);
            searchCategoryId = WebUtils.ParseInt32FromQueryString("sc", searchCategoryId);
            searchTypeId = WebUtils.ParseInt32FromQueryString("st", searchTypeId);

            searchKeyword = WebUtils.ParseStringFromQueryString("key", searchKeyword);
            searchCategory = WebUtils.ParseInt32FromQueryString("sct", searchCategory);
            searchManufacture = WebUtils.ParseStringFromQueryString("mf", searchManufacture);
            startPrice = WebUtils.ParseInt32FromQueryString("sp", startPrice);
            endPrice = WebUtils.ParseInt32FromQueryString("ep", endPrice);

            // A missing session value becomes an empty string, and writing it back leaves the key
            // holding a string for the rest of the session.
            searchTerm = Session["searchterm"] == null ? string.Empty : Session["searchterm"].ToString();
            Session["searchterm"] = searchTerm;

            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);
        }

        #endregion
    }
}

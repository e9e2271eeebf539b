/*
 * Builds a store's product list page from query-string values. OnInit reads the page, module,
 * category and mode values, loads module settings into the configuration and sets the side panels
 * from it. Page_Load then fetches the site settings, store and module and adds a cart link to the
 * placeholder. If the store is missing or closed, it redirects to the current page URL. Otherwise
 * it fills the title bar and adds a product list control built from the parsed ids, the settings
 * and the configuration.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.Caching;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using log4net;
using Resources;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using eStore.Business;
using eStore.UI.Controls;

namespace eStore.UI
{
    public class ProductListPage : mojoPortal.Web.mojoBasePage
    {
        protected mojoPortal.Web.UI.mojoPanel mp1;
        protected mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected System.Web.UI.WebControls.Panel pnl1;
        protected mojoPortal.Web.UI.ModuleTitleControlCustom TitleControl;
        protected mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected System.Web.UI.WebControls.Panel pnlStore;
        protected mojoPortal.Web.Controls.CornerRounderTop CornerRounderTop1;
        protected System.Web.UI.WebControls.Panel pnlProductList;
        protected System.Web.UI.WebControls.PlaceHolder placeHolder;
        protected mojoPortal.Web.Controls.CornerRounderBottom CornerRounderBottom1;
        protected mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
        /// <summary>
        /// Replaced on every load by LoadSettings with a store built from the site GUID and the
        /// "mid" module id.
        /// </summary>
        protected global::eStore.Business.Store store;

        protected System.Globalization.CultureInfo currencyCulture = System.Globalization.CultureInfo.CurrentCulture;

        private int pageId = -1;
        private int moduleId = -1;
        private int categoryID = -1;
        private eStoreConfiguration config = new eStoreConfiguration();
        private eStoreCartConfiguration configCart = new eStoreCartConfiguration();
        private string mode = string.Empty;
        /// <summary>
        /// Read from "lpid" and "lmid". When "lmid" holds a module id, that module's settings
        /// replace those of "mid" in LoadPanels.
        /// </summary>
        private int purePageId = -1;
        private int pureModuleId = -1;
        private readonly eStoreDB repository = new eStoreDB();

        private bool enableRatingsInProductList = false;
        private bool enableRatingComments = false;
        /// <summary>
        /// Stays null until LoadPanels runs in OnInit. The rating flags in LoadSettings and the
        /// product list both read it later, during Page_Load.
        /// </summary>
        private Hashtable Settings;
        private Module module;
        private PageSettings pageSettings;


        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            // Returning right after setting up the redirect keeps a closed store from building
            // labels or a product list.
            if ((store == null) || (store.IsClosed))
            {
                WebUtils.SetupRedirect(this, SiteUtils.GetCurrentPageUrl());
                return;
            }

            PopulateLabels();
            PopulateControls();


        }

        private void PopulateControls()
        {
            ProductList list = (ProductList)LoadControl("~/eStoreLoader/Controls/ProductList.ascx");
            // A "catid" of 0 or the -1 default means no category, so the title comes from the
            // module instead. A category id that finds no row leaves the header unset.
            if (categoryID > 0)
            {
                ud_eStoreCategory category = repository.GeteStoreCategoryByCatID(categoryID);
                if (category != null)
                {
                    TitleControl.Header = category.Name;
                    list.CategoryName = category.Name;
                }
            }
            else
            {
                if (module != null)
                {
                    TitleControl.ModuleInstance = module;
                }

            }

            list.IsFilter = true;
            list.Store = store;
            list.PageId = this.pageId;
            list.ModuleId = this.moduleId;
            list.CategoryID = this.categoryID;
            list.SiteRoot = this.SiteRoot;
            list.CurrencyCulture = currencyCulture;
            list.EnableRatings = config.EnableRatingsInProductList;
            list.EnableRatingComments = config.EnableRatingComments;
            list.Settings = Settings;
            list.Config = config;
            // Page size, like the rating flags above, comes from the configuration object built in
            // LoadPanels, not from the fields parsed in LoadSettings.
            list.PageSize = config.PageSizeSetting;

            // The cart link was added to this placeholder during LoadSettings, so the list is
            // rendered after it.
            placeHolder.Controls.Add(list);



        }//end populatecontrols

        private void PopulateLabels()
        {
            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.ProductListHeading);

            TitleControl.EditUrl = SiteRoot + "/eStore/AdminDashboard.aspx";
            TitleControl.EditText = eStoreResources.StoreManagerLink;
            // The edit link's visibility depends on the current user's rights over the "mid"
            // module.
            TitleControl.CanEdit = UserCanEditModule(
               moduleId);
        }

        private void LoadSettings()
        {
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            store = new Store(siteSettings.SiteGuid, moduleId);
            module = base.GetModule(moduleId);
            pageSettings = new PageSettings(SiteId, pageId);

            enableRatingsInProductList = WebUtils.ParseBoolFromHashtable(
                Settings,
                "EnableContentRatingInProductListSetting",
                enableRatingsInProductList);

            enableRatingComments = WebUtils.ParseBoolFromHashtable(
                Settings,
                "EnableRatingCommentsSetting",
                enableRatingComments);

            // The cart link is always added to the placeholder. The configuration only toggles its
            // visibility.
            CartLink cartLink = (CartLink)LoadControl("~/eStore/Controls/CartLink.ascx");
            cartLink.PageID = pageId;
            cartLink.ModuleID = moduleId;
            cartLink.Visible = config.ShowCartLinkSetting;
            placeHolder.Controls.Add(cartLink);

        }//end loadsettings

        /// <summary>
        /// Appends "?m=m" only in "m" mode. For example, "/products/5.aspx" becomes SiteRoot +
        /// "/products/5.aspx?m=m", and in any other mode it is just SiteRoot + "/products/5.aspx".
        /// </summary>
        public string FormatProductUrl(string url)
        {
            string queryStrings = string.Empty;
            if (mode == "m")
            {
                queryStrings = "?m=m";
            }


            return SiteRoot + url + queryStrings;
        }

        private void LoadParams()
        {
            // Each call passes the field's initial value (-1, or empty for mode) as the fallback
            // for a missing or unparseable parameter.
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);

            purePageId = WebUtils.ParseInt32FromQueryString("lpid", purePageId);
            pureModuleId = WebUtils.ParseInt32FromQueryString("lmid", pureModuleId);
            categoryID = WebUtils.ParseInt32FromQueryString("catid", categoryID);
            mode = WebUtils.ParseStringFromQueryString("m", mode);
        }

        private void LoadPanels()
        {
            // Settings are loaded for "mid" first. For example, "lmid=12" (any value above -1)
            // replaces them with module 12's settings.
            Settings = ModuleSettings.GetModuleSettings(moduleId);

            if (pureModuleId > -1)
            {
                
                Settings = ModuleSettings.GetModuleSettings(pureModuleId);
            }

            // Both configurations are built from whichever settings table was chosen, so the
            // product and cart options come from the same module.
            config = new eStoreConfiguration(Settings);

            configCart = new eStoreCartConfiguration(Settings);

            // In "m" mode the side panels are turned off; otherwise they follow the configured
            // flags.
            if (mode == "m")
            {
                LoadSideContent(false, false, false, false, 0);
            }
            else
            {
                LoadSideContent(config.ShowLeftPanelSetting, config.ShowRightPanelSetting, config.ShowTopPanelSetting, config.ShowBottomPanelSetting,
                    config.ShowCenterPanelSetting);
            }

            
            
            
            
        }

        protected override void OnInit(EventArgs e)
        {
            // LoadParams must run first because LoadPanels needs moduleId, pureModuleId and mode.
            // LoadPanels must run before Page_Load so that Settings and config are ready.
            LoadParams();
            LoadPanels();
            base.OnInit(e);
            // Page_Load is attached by hand here, so it runs in the Load phase, after everything
            // set up in this method.
            this.Load += new System.EventHandler(this.Page_Load);
        }

    }
}

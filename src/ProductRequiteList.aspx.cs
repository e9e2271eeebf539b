/*
 * Lists a store's products, optionally filtered by a category. OnInit first reads the query
 * parameters and builds the configuration from module settings, before base.OnInit runs. Page_Load
 * then creates the store, loads a ProductListViewStateControl with the page, module, category and
 * configuration values, and places it in the placeholder. If the store is missing or closed, it
 * redirects to the current page URL. Otherwise it sets the title from the category name or the
 * module and marks the body with the "onlycenter" class.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Security;
using System.Security.Permissions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using log4net;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Editor;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using eStore.UI;
using eStore.Business;
using eStore.Helpers;
using Resources;

namespace eStore.UI
{
    public partial class ProductRequireListPage : mojoPortal.Web.mojoBasePage
    {
        protected Store store;
        /// <summary>
        /// Settings of module "mid", or of "lmid" when that is given. They are passed unchanged to
        /// the list control.
        /// </summary>
        private Hashtable Settings;

        private int pageId = -1;
        private int moduleId = -1;
        private int categoryID = -1;
        private eStoreConfiguration config = new eStoreConfiguration();
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        private mojoPortal.Business.Module module = null;
        private string mode = string.Empty;
        /// <summary>
        /// Filled from "lpid" and "lmid". A pureModuleId above -1 makes LoadPanels take settings
        /// from that module instead of moduleId.
        /// </summary>
        private int purePageId = -1;
        private int pureModuleId = -1;

        private void Page_Load(object sender, System.EventArgs e)
        {

            LoadSettings();

            // A closed store redirects and skips the title and body-class setup.
            if ((store == null)||(store.IsClosed))
            {
                WebUtils.SetupRedirect(this, SiteUtils.GetCurrentPageUrl());
                return;
            }

            PopulateLabels();
            PopulateControls();

        }

        private void PopulateControls()
        {
            AddClassToBody("onlycenter");          
        }

        private void PopulateLabels()
        {
            
            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.ProductListHeading);

            TitleControl.EditUrl = SiteRoot + "/eStore/AdminDashboard.aspx";
            TitleControl.EditText = eStoreResources.StoreManagerLink;
           
            // A "catid" above 0 shows that category's name as the header. If no category is found,
            // the header is left unchanged.
            if (categoryID > 0)
            {

                // show a category name
                eStoreDB storedb = new eStoreDB();
                ud_eStoreCategory currCategory = storedb.GeteStoreCategoryByCatID(categoryID);
                if (currCategory != null)
                {
                    TitleControl.Header = currCategory.Name;
                }

             }
            else
            {
                // if not filtered by a category show module title
                if (module != null)
                {
                    TitleControl.ModuleInstance = module;
                    
                }
                
            }

            

            // The edit link points to the admin dashboard and is shown according to the user's
            // edit rights on module "mid".
            TitleControl.CanEdit = UserCanEditModule(moduleId);

        }

        /// <summary>
        /// Runs in Page_Load, after OnInit has set config and Settings. The list control is cast to
        /// ProductListViewStateControl, so a control of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void LoadSettings()
        {
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            store = new Store(siteSettings.SiteGuid, moduleId);
            module = GetModule(moduleId);

            ProductListViewStateControl listControl = (ProductListViewStateControl)LoadControl("~/eStoreLoader/Controls/ProductListViewStateControl.ascx");
            listControl.Store = store;
            listControl.PageId = pageId;
            listControl.ModuleId = moduleId;
            listControl.CategoryID = categoryID;
            listControl.SiteRoot = this.SiteRoot;
            listControl.CurrencyCulture = currencyCulture;
            listControl.EnableRatings = config.EnableRatingsInProductList;
            listControl.EnableRatingComments = config.EnableRatingComments;
            listControl.Settings = Settings;
            listControl.Config = config;
            listControl.PageSize = config.PageSizeSetting;
                
            placeHolder.Controls.Add(listControl);
        }

        /// <summary>
        /// Prefixes SiteRoot to a site-relative product URL, for example "/p/1" becomes SiteRoot +
        /// "/p/1".
        /// </summary>
        public string FormatProductUrl(string url)
        {
            return SiteRoot + url;
        }


        #region Load Params

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);

            purePageId = WebUtils.ParseInt32FromQueryString("lpid", purePageId);
            pureModuleId = WebUtils.ParseInt32FromQueryString("lmid", pureModuleId);

            categoryID = WebUtils.ParseInt32FromQueryString("catid", categoryID);

            mode = WebUtils.ParseStringFromQueryString("m", mode);

            
        }

        private void LoadPanels()
        {
            Settings = ModuleSettings.GetModuleSettings(moduleId);
            if (pureModuleId > -1)
            {
                Settings = ModuleSettings.GetModuleSettings(pureModuleId);
            }
            config = new eStoreConfiguration(Settings);
            // Only the center pane is loaded; all four side panes are off.
            LoadSideContent(false, false, false, false, Center.Pane0);
        }

        #endregion
        /// <summary>
        /// LoadParams and LoadPanels run before base.OnInit, so the ids, Settings and config are
        /// already set when the base page initializes and when Page_Load reads them.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {

            LoadParams();
            LoadPanels();
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);

        }
    }
}

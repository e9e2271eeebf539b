/*
 * A site module that shows a category filter for a store module selected in its settings. On each
 * load it reads the configuration, the "catid" query-string value and the selector, builds a Store
 * from them, then loads the SearchFilterCategory user control, passes it these values and adds it
 * to the placeholder. When no category is given, the module is hidden with CSS, but the filter is
 * still built.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;

using System.Globalization;
using eStore.Business;

namespace eStore.UI
{
    public partial class eStoreFilterModule : SiteModuleControl
    {

        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        protected eStoreCartConfiguration config = new eStoreCartConfiguration();
        /// <summary>
        /// The value -1 marks the store module, page and category as not yet known.
        /// </summary>
        private int loadedStoreModuleId = -1;
        private int loadedStorePageId = -1;
        protected Store store;
        private int categoryID = -1;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new EventHandler(Page_Load);
            this.EnableViewState = false;
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            // The filter is still added below; only the container's CSS class changes.
            if (categoryID < 0)
            {
                pnlContainer.CssClass += " hideme efilter";
            }

            PopulateControls();
        }

        private void PopulateControls()
        {
            SearchFilterCategory filter = (SearchFilterCategory)Page.LoadControl("~/eStoreLoader/Controls/SearchFilterCategory.ascx");

            filter.Store = store;
            filter.PageId = loadedStorePageId;
            filter.ModuleId = loadedStoreModuleId;
            filter.CategoryID = categoryID; 
            filter.SiteRoot = SiteRoot;
            filter.CurrencyCulture = currencyCulture;
            filter.Config = config;

            placeHolder.Controls.Add(filter);
        }

        private void LoadSettings()
        {
            config = new eStoreCartConfiguration(Settings);
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            // The custom class is appended with no separating space, so the setting must supply
            // its own.
            pnlContainer.CssClass += config.CustomCssClassSetting;

            // A missing "catid" keeps the default of -1.
            categoryID = WebUtils.ParseInt32FromQueryString("catid", categoryID);

            // The selector has the form "moduleId-pageId": for "12-34", the first call keeps "12"
            // as the module and the second keeps "34" as the page. A non-empty selector must
            // contain '-', and a part that fails to parse becomes 0, not -1.
            string selector = config.EStoreLoaderSelectorSetting;
            if (!selector.Equals(string.Empty))
            {
                int.TryParse(selector.Remove(selector.IndexOf("-")), out loadedStoreModuleId);
                int.TryParse(selector.Remove(0, selector.IndexOf("-") + 1), out loadedStorePageId);
            }
            // With an empty selector, the Store is built with module id -1.
            store = new Store(siteSettings.SiteGuid, loadedStoreModuleId);
        }
    }
}

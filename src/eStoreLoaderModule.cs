/*
 * Displays another store module's products inside this module. LoadSettings runs in OnInit: it
 * reads the selected store's module id, page id and optional category from the settings and builds
 * the Store. Page_Load then fills the labels and admin link, and PopulateControls loads one of
 * three product list controls, passes it the store and configuration, and adds it to placeHolder.
 * An empty or closed store hides the store panel and shows the closed panel instead.
 */
using System;
using System.Globalization;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web.Framework;
using eStore.Business;
using eStore.Helpers;
using Resources;

namespace eStore.UI
{
    public partial class eStoreLoaderModule : mojoPortal.Web.SiteModuleControl
    {

        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        protected eStoreConfiguration config = new eStoreConfiguration();
        /// <summary>
        /// Both ids stay -1 when no selector is configured. ProductListCarousel refuses to bind
        /// when it receives -1.
        /// </summary>
        private int loadedStoreModuleId = -1;
        private int loadedStorePageId = -1;
        private readonly string iconSetPath = System.Configuration.ConfigurationManager.AppSettings["IconSetPath"];
        private int loadedStoreCategoryId = -1;
        protected Store store;
        

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // In design mode the handler is not attached and no settings or store are loaded.
            if ((Site != null) && (Site.DesignMode == true))
            { return; }

            Load += new EventHandler(Page_Load);
            // Loading settings during Init means store and config exist before Load, where both
            // are used.
            LoadSettings();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // View state is turned on for the whole page here, while ProductListCarousel turns it
            // off for itself.
            Page.EnableViewState = true;
            if ((Site != null) && (Site.DesignMode == true))
            { return; }

            PopulateLabels();
            PopulateControls();

        }

        private void PopulateControls()
        {
            // A store with an empty Guid shows the closed panel with the default message, and no
            // product list is loaded.
            if (store.Guid == Guid.Empty)
            {
                pnlStore.Visible = false;
                pnlStoreClosed.Visible = true;
                return;
            }

                 // With the slide show on, the tab setting picks ProductListCarouselTab or
                 // ProductListCarousel; with it off, ProductList is used. Each child gets all of
                 // its properties before Controls.Add, so its Load sees them.
                 if (config.UseSlideShowSettings)
                 {
                        if (config.UseTabSlideSettings)
                        {
                            ProductListCarouselTab repeater = 
                                (ProductListCarouselTab)LoadControl("~/eStoreLoader/Controls/ProductListCarouselTab.ascx");

                            repeater.Store = store;
                            repeater.PageId = loadedStorePageId;
                            repeater.ModuleId = loadedStoreModuleId;
                            repeater.CategoryID = loadedStoreCategoryId;
                            repeater.SiteRoot = SiteRoot;
                            repeater.ImageSiteRoot = ImageSiteRoot;
                            repeater.CurrencyCulture = currencyCulture;
                            repeater.EnableRatings = config.EnableRatingsInProductList;
                            repeater.EnableRatingComments = config.EnableRatingComments;
                            repeater.Settings = Settings;
                            repeater.Config = config;
                            repeater.PageSize = config.PageSizeSetting;
                            placeHolder.Controls.Add(repeater);

                        }
                        else
                        {
                             ProductListCarousel repeater =
                              (ProductListCarousel)LoadControl("~/eStoreLoader/Controls/ProductListCarousel.ascx");

                            repeater.Store = store;
                            repeater.PageId = loadedStorePageId;
                            repeater.ModuleId = loadedStoreModuleId;
                            repeater.CategoryID = loadedStoreCategoryId;
                            // ProductListCarousel keeps both values in one field, so the
                            // ImageSiteRoot assigned next is the one it uses.
                            repeater.SiteRoot = SiteRoot;
                            repeater.ImageSiteRoot = ImageSiteRoot;
                            repeater.CurrencyCulture = currencyCulture;
                            repeater.EnableRatings = config.EnableRatingsInProductList;
                            repeater.EnableRatingComments = config.EnableRatingComments;
                            repeater.Settings = Settings;
                            repeater.Config = config;
                            repeater.PageSize = config.PageSizeSetting;
                            placeHolder.Controls.Add(repeater);

                        }
                 }
                 else
                 {
                     ProductList repeater =
                                  (ProductList)LoadControl("~/eStoreLoader/Controls/ProductList.ascx");

                                repeater.Store = store;
                                repeater.PageId = loadedStorePageId;
                                repeater.ModuleId = loadedStoreModuleId;
                                // Only ProductList also gets this module's own page and module
                                // ids, next to the loaded store's ids.
                                repeater.PurePageId= PageId ;
                                repeater.PureModuleId=ModuleId ;
                                repeater.CategoryID = loadedStoreCategoryId;
                                repeater.SiteRoot = SiteRoot;
                                repeater.ImageSiteRoot = ImageSiteRoot;
                                repeater.CurrencyCulture = currencyCulture;
                                repeater.EnableRatings = config.EnableRatingsInProductList;
                                repeater.EnableRatingComments = config.EnableRatingComments;
                                repeater.Settings = Settings;
                                repeater.Config = config;
                                repeater.PageSize = config.PageSizeSetting;
                                placeHolder.Controls.Add(repeater);

                 }

            // The list control has already been added, but a closed store hides pnlStore and shows
            // the store's own closed message.
            if (store.IsClosed)
            {
                litStoredClosed.Text = store.ClosedMessage;
                pnlStoreClosed.Visible = true;
                pnlStore.Visible = false;
            }
        }

        private void PopulateLabels()
        {
            litStoredClosed.Text = eStoreResources.StoreClosedDefaultMessage;
            hplViewAllLink.Text = config.ViewAllLinkTextSetting;
            hplViewAllLink.NavigateUrl = SiteRoot + config.ViewAllLinkSetting;
            // The "view all" link shows only when a link path is configured. Its URL is SiteRoot
            // followed by that path.
            pnlMoreLink.Visible = config.ViewAllLinkSetting.Length > 0;

            // Edit rights are checked against the loaded store's module and page, not against this
            // module.
            if (WebUser.IsAdminOrContentAdminOrContentPublisher || WebUser.HasEditPermissions(SiteId, loadedStoreModuleId, loadedStorePageId))
            {
                // Adds a link with an icon to the store's AdminDashboard for the loaded store's
                // page and module ids.
                TitleControl.LiteralExtraMarkup
                               = "<a href='"
                                       + SiteRoot + "/eStore/AdminDashboard.aspx?pageid=" + loadedStorePageId.ToString(CultureInfo.InvariantCulture)
                                       + "&mid=" + loadedStoreModuleId.ToString(CultureInfo.InvariantCulture)
                                       + "'>"
                                       + "<img src='" + this.Page.ResolveUrl("~/" + iconSetPath + "wall.png") + "' alt='"
                                       + eStoreResources.StoreManagerHeading + "' title='"
                                       + eStoreResources.StoreManagerHeading + "'></img></a>";
            }
        }

        private void LoadSettings()
        {
            config = new eStoreConfiguration(Settings);

            siteSettings = CacheHelper.GetCurrentSiteSettings();

            string EStoreLoaderSelector;
            // The category format is "module-page;category". For example, "12-34;5" is cut at ";"
            // to "12-34", giving module 12, page 34 and category 5.
            if (!string.IsNullOrEmpty(config.EStoreLoadByCategorySettings) 
                && config.EStoreLoadByCategorySettings.Contains(";"))
            {
                EStoreLoaderSelector = config.EStoreLoadByCategorySettings.Remove(config.EStoreLoadByCategorySettings.IndexOf(";"));
                if (!EStoreLoaderSelector.Equals(string.Empty))
                {
                    int.TryParse(EStoreLoaderSelector.Remove(EStoreLoaderSelector.IndexOf("-")), out loadedStoreModuleId);
                    int.TryParse(EStoreLoaderSelector.Remove(0, EStoreLoaderSelector.IndexOf("-") + 1), out loadedStorePageId);
                    // int.TryParse sets 0 on failure, so "12-34;" gives category 0 instead of
                    // keeping -1.
                    int.TryParse(config.EStoreLoadByCategorySettings.Remove(0, config.EStoreLoadByCategorySettings.IndexOf(";")+1), out loadedStoreCategoryId);
                }

             store = new eStore.Business.Store(siteSettings.SiteGuid, loadedStoreModuleId);
                
            }
            else
            {
                // Without a ";" the plain selector "module-page" is used and the category stays
                // -1. An empty selector keeps both ids at -1.
                EStoreLoaderSelector = config.EStoreLoaderSelectorSetting;
                if (!EStoreLoaderSelector.Equals(string.Empty))
                {
                    int.TryParse(EStoreLoaderSelector.Remove(EStoreLoaderSelector.IndexOf("-")), out loadedStoreModuleId);
                    int.TryParse(EStoreLoaderSelector.Remove(0, EStoreLoaderSelector.IndexOf("-") + 1), out loadedStorePageId);
                }

              store = new eStore.Business.Store(siteSettings.SiteGuid, loadedStoreModuleId);
                
            }
            // Appends the "estoreloader" class and any custom class to the container's existing
            // CSS class.
            pnlContainer.CssClass += "estoreloader " + config.CustomCssClassSetting;

           
        }

    }
}

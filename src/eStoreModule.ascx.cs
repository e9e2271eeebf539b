/*
 * Shows a store module on a portal page: it reads the site and module settings, builds the store
 * for this site and module, and sets default localized text. It then either shows the closed panel
 * or loads a product list control into the placeholder, handing it the store, currency culture,
 * paging, rating and module settings. Page_Load calls LoadSettings first because PopulateControls
 * needs the store and config it creates.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Business.WebHelpers;
using System.Globalization;
using System.Configuration;

namespace eStore.UI
{
    public class eStoreModule : SiteModuleControl
    {
        protected mojoPortal.Web.UI.ModuleTitleControlCustom TitleControl;
        protected mojoPortal.Web.UI.ModulePanel pnlContainer;
        protected mojoPortal.Web.UI.mojoPanel mp1;
        protected mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected Panel pnlProductList;
        protected PlaceHolder placeHolder;
        protected Panel pnlStoreClosed;
        protected Literal litStoredClosed;
        protected mojoPortal.Web.Controls.CornerRounderBottom cbottom1;

        /// <summary>
        /// Appended straight before "wall.png" in the editor icon URL, so the setting needs its own
        /// trailing slash.
        /// </summary>
        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];

        /// <summary>
        /// Taken from the current culture when the control is built, then passed to the product
        /// list for price formatting.
        /// </summary>
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;

        protected eStore.Business.Store store;

        /// <summary>
        /// LoadSettings replaces this with an instance built from the module settings.
        /// </summary>
        protected eStoreConfiguration config = new eStoreConfiguration();

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            PopulateLabels();
            PopulateControls();
        }

        private void PopulateControls()
        {
            TitleControl.EditUrl = SiteRoot + "/eStore/AdminProductEdit.aspx";
            TitleControl.Visible = !this.RenderInWebPartMode;

            //override hypermarkup
            if (this.IsEditable)
            {
                // Editors get an extra dashboard link with an icon; the ids use invariant
                // formatting so the query string parses the same in any culture.
                TitleControl.LiteralExtraMarkup = "<a href='" + SiteRoot
                    + "/eStore/AdminDashboard.aspx?pageid=" + PageId.ToInvariantString()
                    + "&amp;mid=" + ModuleId.ToInvariantString()
                    + "' class='ModuleEditLink' title='" + Resources.eStoreResources.StoreManagerHeading + "'><img src='/" + iconSetPath + "wall.png' alt='"
                    + Resources.eStoreResources.StoreManagerHeading + " |'></img></a>";
            }

            if (ModuleConfiguration != null)
            {
                this.Title = ModuleConfiguration.ModuleTitle;
                this.Description = ModuleConfiguration.FeatureName;
            }

            // An empty store Guid means no store exists, so the closed panel shows the default
            // message from PopulateLabels and no product list is loaded.
            if (store.Guid == Guid.Empty)
            {
                pnlProductList.Visible = false;
                pnlStoreClosed.Visible = true;
                return;
            }

            ProductList productList;
            productList = (ProductList)LoadControl("~/eStoreLoader/Controls/ProductList.ascx");
            
            productList.Store = store;
            productList.PageId = this.PageId;
            productList.ModuleId = this.ModuleId;
            productList.SiteRoot = this.SiteRoot;
            productList.CurrencyCulture = currencyCulture;
            productList.EnableRatings = config.EnableRatingsInProductList;
            productList.EnableRatingComments = config.EnableRatingComments;
            productList.Settings = this.Settings;
            productList.Config = config;
            productList.PageSize = config.PageSizeSetting;
            placeHolder.Controls.Add(productList);

            // The product list is still created and added here, but its panel is hidden and the
            // store's own closed message replaces the default.
            if (store.IsClosed)
            {
                litStoredClosed.Text = store.ClosedMessage;
                pnlStoreClosed.Visible = true;
                pnlProductList.Visible = false;
            }

        }

        private void PopulateLabels()
        {
            TitleControl.EditText = Resources.eStoreResources.StoreManagerLink;
            litStoredClosed.Text = Resources.eStoreResources.StoreClosedDefaultMessage;
        }

        private void LoadSettings()
        {
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            store = new eStore.Business.Store(siteSettings.SiteGuid, ModuleId);
            config = new eStoreConfiguration(Settings);
            // Added with no separator, so a value such as " extra" is needed to form a separate
            // class name.
            pnlContainer.CssClass += config.CustomCssClassSetting;
        }

        #region OnInit

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);
            // With view state off, Page_Load rebuilds all content on every request, postbacks
            // included.
            this.EnableViewState = false;
        }

        #endregion
    }
}

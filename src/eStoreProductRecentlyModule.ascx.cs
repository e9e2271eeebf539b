/*
 * A module control that, on each load, reads its settings, resolves which store module it points
 * to and builds a Store for it. It then adds a ProductRecently user control to its placeholder.
 * LoadSettings also sets the container's CSS class from the module settings. View state is turned
 * off, so the child control is created again on every request.
 */
namespace eStore.UI
{
    using System;
    using System.Resources;
    using System.Web.UI.WebControls;
    using eStore.Business;
    using mojoPortal.Business;
    using mojoPortal.Business.WebHelpers;
    using mojoPortal.Web;
    using mojoPortal.Web.Controls;
    using mojoPortal.Web.UI;
    using System.Globalization;

    public class eStoreProductRecentlyModule : SiteModuleControl
    {
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom TitleControl;
        protected mojoPanel MojoPanel1;
        protected PlaceHolder placeHolder;
        protected CornerRounderBottom cbottom1;
        protected eStore.Business.Store store;

        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        protected eStoreConfiguration config = new eStoreConfiguration();
        private int loadedStoreModuleId = -1;
        readonly eStoreDB repository = new eStoreDB();

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            EnableViewState = false;
            Load += new EventHandler(Page_Load);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            PopulateControls();
        }

        private void PopulateControls()
        {
            PopulateRecentList();
        }

        private void PopulateRecentList()
        {
            // The child is loaded from its .ascx path, and no settings or store are passed to it
            // from this module.
            ProductRecently ctrProduct = (ProductRecently)this.LoadControl("~/eStoreLoader/Controls/ProductRecently.ascx");
            placeHolder.Controls.Add(ctrProduct);
        }

        private void LoadSettings()
        {
            config = new eStoreConfiguration(this.Settings);
            siteSettings = CacheHelper.GetCurrentSiteSettings();

            string eStoreLoaderSelector = config.EStoreLoaderSelectorSetting;

            // The selector setting holds "moduleId-pageId", for example "12-5". The text before
            // the dash, 12, becomes loadedStoreModuleId. When the setting is empty, the id stays
            // -1, and the Store is built with that.
            if (!eStoreLoaderSelector.Equals(string.Empty))
            {
                int.TryParse(eStoreLoaderSelector.Remove(eStoreLoaderSelector.IndexOf("-")), out loadedStoreModuleId);
            }

            store = new eStore.Business.Store(siteSettings.SiteGuid, loadedStoreModuleId);
            pnlContainer.CssClass = config.CustomCssClassSetting;
        }
    }

}

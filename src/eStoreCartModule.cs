/*
 * Shows a cart link that points at a store module chosen in the module's settings. On each load,
 * LoadSettings reads the settings and splits the store selector into module and page ids. It then
 * builds the Store for that module and loads its Cart when the visitor has a cart cookie or is
 * signed in. PopulateLabels then hands the ids and link text to the link control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web.UI;
using mojoPortal.Business;
using Resources;
using eStore.Business;
using eStore.Helpers;

namespace eStore.UI
{
    public class eStoreCartModule : SiteModuleControl
    {
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected ModuleTitleControlCustom TitleControl;
        protected mojoPanel MojoPanel1;
        protected global::eStore.UI.Controls.CartLink lnkCart;
        protected CornerRounderBottom cbottom1;

        protected eStoreCartConfiguration config = new eStoreCartConfiguration();

        private int loadedStoreModuleId = -1;
        private int loadedStorePageId = -1;
        #region Properties

        protected global::eStore.Business.Store store;
        private Cart cart;

        #endregion

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // With view state off, LoadSettings' CssClass append starts from the markup value on
            // every request instead of growing across postbacks.
            this.EnableViewState = false;

            this.Load += new System.EventHandler(this.Page_Load);
        }

        #endregion

        #region Event Handlers

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            PopulateLabels();


        }
        #endregion

        #region Private Method
        private void PopulateLabels()
        {
            lnkCart.ModuleID = loadedStoreModuleId;
            lnkCart.PageID = loadedStorePageId;
            lnkCart.LinkText = config.LinkTextSetting;
        }

        private void LoadSettings()
        {
            config = new eStoreCartConfiguration(Settings);            
            siteSettings = CacheHelper.GetCurrentSiteSettings();

            // The selector has the form module-page, so "27-15" gives module 27 and page 15. The
            // text must contain a dash, or IndexOf returns -1 and Remove throws. A part that is
            // not a number makes TryParse set that id to 0, not -1.
            string setting = config.EStoreLoaderSelectorSetting;
            if (!setting.Equals(string.Empty))
            {
                int.TryParse(setting.Remove(setting.IndexOf("-")), out loadedStoreModuleId);
                int.TryParse(setting.Remove(0, setting.IndexOf("-")+1), out loadedStorePageId);                
            }

            store = new global::eStore.Business.Store(siteSettings.SiteGuid,loadedStoreModuleId);
            // The cart is loaded only for visitors with this store's cart cookie or a signed-in
            // user; otherwise the field stays null.
            if (StoreHelper.UserHasCartCookie(store.Guid) || Request.IsAuthenticated)
            {
                cart = StoreHelper.GetCart(store);
            }

            // The setting is appended with no separating space, so it must carry its own leading
            // space.
            pnlContainer.CssClass += config.CustomCssClassSetting;
        }
        #endregion
    }
}

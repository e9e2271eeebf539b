/*
 * Shows the shopper's cart for one store module. OnInit reads pageid and mid, then loads the
 * module's settings to pick the side panels. Page_Load finds the store and sends the shopper to
 * the site root when there is none or it is closed. Otherwise it sets the title and binds the
 * cart's items and subtotal. The checkout link carries the page, module and cart ids on to the
 * payment page.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using Resources;

namespace eStore.UI
{
    /// <summary>
    /// The shopper's cart of the store: the items with quantity and price, the subtotal and the link on to the payment choice.
    /// </summary>
    public partial class CartPage : mojoBasePage
    {
        protected int pageId = -1;
        protected int moduleId = -1;
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// LoadPanels replaces this with the module's settings; the default only stands until
        /// OnInit runs.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();
        private Store store;

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            if ((store == null) || (store.IsClosed))
            {
                WebUtils.SetupRedirect(this, SiteRoot);
                return;
            }

            PopulateLabels();
            PopulateControls();
        }

        private void PopulateControls()
        {
            // The Guid of the cart from StoreHelper.GetCart keys both the item list and the
            // subtotal read below.
            Guid cartGuid = StoreHelper.GetCart(store).CartGuid;
            bool isDonation;
            List<ProductSelect> products = repository.GetCartProduct(cartGuid, out isDonation);
            rptCartItems.DataSource = products;
            rptCartItems.DataBind();
            // The subtotal comes from the cart row, not from summing the bound list, and is
            // formatted with the current culture.
            litSubTotal.Text = StoreHelper.FormatPrice(repository.GetCart(cartGuid).SubTotal.ToString(), currencyCulture);

            // An empty cart hides the checkout link, so a shopper cannot go on to payment with no
            // items.
            lnkCheckout.Visible = products.Count > 0;
            lnkCheckout.NavigateUrl = SiteRoot + "/eStore/Thanh-toan.aspx?pageid=" + pageId.ToInvariantString()
                + "&mid=" + moduleId.ToInvariantString() + "&cart=" + cartGuid;
        }

        private void PopulateLabels()
        {
            Title = SiteUtils.FormatPageTitle(siteSettings, CurrentPage.PageName + " - " + eStoreResources.CartHeader);
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
        }

        private void LoadSettings()
        {
            // store stays null when the current page does not hold module mid, and Page_Load
            // treats that like a closed store.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }
        }

        private void LoadPanels()
        {
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);
            LoadSideContent(
                config.ShowLeftPanelSetting, config.ShowRightPanelSetting,
                config.ShowTopPanelSetting, config.ShowBottomPanelSetting,
                config.ShowCenterPanelSetting);
        }

        override protected void OnInit(EventArgs e)
        {
            LoadParams();
            // Must follow LoadParams, because it reads the settings of moduleId, which is still -1
            // until the query string is parsed.
            LoadPanels();
            base.OnInit(e);
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}

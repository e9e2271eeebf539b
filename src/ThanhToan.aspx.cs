/*
 * Shows a payment step for a cart and forwards the visitor to the chosen payment page. OnInit
 * reads pageid, mid and cart from the query string, loads the panel settings, and wires Load and
 * the continue button. Page_Load checks module access and requires an open store, then sets the
 * title, points the back button at the cart page and loads the cart, redirecting to the root when
 * none is found. The continue handler runs after Page_Load and picks one of two payment pages from
 * the radio list, passing the same ids on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net.Mail;
using System.Net.Mime;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Brettle.Web.NeatUpload;
using eStore.Business;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Net;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Editor;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using System.Web.Script.Serialization;


using log4net;
using Resources;

namespace eStore.UI
{
    public partial class ThanhToan : mojoBasePage
    {
        #region Private Fields

        protected int pageId = -1;
        protected int moduleId = -1;
        /// <summary>
        /// Kept when the query string has no valid cart guid; btnContinue_Click compares against
        /// the same value and then sends the visitor to the site root.
        /// </summary>
        protected Guid cartguid = new Guid("f3b0b6bc-cee0-4b01-8b65-0db5f8241737");
        private eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();


        #endregion

        #region Properties

        private Store store;
        CommerceConfiguration commerceConfig;
        private SiteUser siteUser;
        private ud_eStoreCart cart;
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        private bool canCheckoutWithoutAuthentication = false;
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
            // Access is checked before anything is loaded; a denied visitor is redirected and Load
            // stops.
            if (!UserCanViewPage(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            LoadSettings();
            // A missing store (the page lacks this module) or a closed one sends the request back
            // to the current page URL.
            if ((store == null) || (store.IsClosed))
            {
                WebUtils.SetupRedirect(this, SiteUtils.GetCurrentPageUrl());
                return;
            }

            PopulateLabels();
            PopulateControls();
        }

        #endregion

        #region Private Methods

        private void PopulateControls()
        {
            // Response.Redirect with one argument ends the response, so a missing cart stops the
            // page before it renders.
            cart = repository.GetCart(cartguid);
            if (cart == null)
                Response.Redirect("/");
        }

        /// <summary>
        /// "-1" shows the Unlimited text, null gives an empty string, and any other value shows its
        /// own string, e.g. 5 gives "5".
        /// </summary>
        protected string FormatMaxPerOrder(object maxPerOrder)
        {
            if (maxPerOrder == null)
                return string.Empty;

            if (maxPerOrder.ToString() == "-1")
                return eStoreResources.Unlimited;

            return maxPerOrder.ToString();
        }

        private void PopulateLabels()
        {
            // Set meta titles
            Title = SiteUtils.FormatPageTitle(siteSettings,
                CurrentPage.PageName + " - " + eStoreResources.ThanhToan);

            //back to shopping cart
            btnBack.PostBackUrl = SiteRoot + "/eStore/cart.aspx?pageid=" + pageId.ToInvariantString()
                + "&mid=" + moduleId.ToInvariantString() + "&cart=" + cartguid;
        }

        #region Load

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
            cartguid = WebUtils.ParseGuidFromQueryString("cart", cartguid);
        }

        private void LoadSettings()
        {
            commerceConfig = SiteUtils.GetCommerceConfig();

            // siteUser is looked up only for signed-in visitors and otherwise stays null.
            if (Request.IsAuthenticated)
                siteUser = SiteUtils.GetCurrentSiteUser();
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = eStore.Helpers.StoreHelper.GetStore();
            }
        }

        #endregion

        #endregion

        #region OnInit

        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;

            base.OnPreInit(e);
        }

        override protected void OnInit(EventArgs e)
        {
            // LoadParams runs before LoadPanels because the panel settings are read by moduleId.
            this.LoadParams();
            this.LoadPanels();
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);
            this.btnContinue.Click += new EventHandler(this.btnContinue_Click);
            this.SuppressPageMenu();
            this.SuppressGoogleAds();
        }
        void btnContinue_Click(object sender, EventArgs e)
        {
            // For the default cart guid the redirect ends the request here, so the switch never
            // runs.
            if (cartguid == new Guid("f3b0b6bc-cee0-4b01-8b65-0db5f8241737"))
                Response.Redirect(SiteRoot);
            // Index 0 and 1 pick the two payment pages; with nothing selected (-1) no redirect
            // happens and the page renders again.
            switch (rblstThanhToan.SelectedIndex)
            {
                case 0:
                    Response.Redirect(SiteRoot + "/thanh-toan-qua-ngan-hang.aspx?pageid=" + pageId + "&mid=" + moduleId + "&cart=" + cartguid);
                    break;
                case 1:
                    Response.Redirect(SiteRoot + "/thanh-toan-tai-van-phong-cong-ty.aspx?pageid=" + pageId + "&mid=" + moduleId + "&cart=" + cartguid);
                    break;
            }
        }
        private void LoadPanels()
        {
            System.Collections.Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);
            LoadSideContent(
                config.ShowLeftPanelSetting, config.ShowRightPanelSetting,
                config.ShowTopPanelSetting, config.ShowBottomPanelSetting,
                config.ShowCenterPanelSetting);
        }
        #endregion
    }
}

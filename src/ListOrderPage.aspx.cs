/*
 * Shows the signed-in user's orders in a repeater, with helpers that format order times and build
 * order-detail links. OnInit reads pageid and mid from the query string and loads the module's
 * panel settings before the base init runs and before Page_Load is hooked, so later steps see
 * those ids. Page_Load sends anonymous visitors to the login page and forces SSL when it is
 * available. It then loads the user and store, sets titles and the user's time zone and offset,
 * and binds the orders on the first request only.
 */
using System;
using System.Data;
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
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Net;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Editor;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using eStore.Business;
using Resources;
using Telerik.Web.UI;

namespace eStore.UI
{
    public partial class ListOrderPage : mojoBasePage
    {
        #region Private Fields

        /// <summary>
        /// Both stay -1 when the query string lacks pageid or mid; FormatOrderLink copies them into
        /// every order-detail link.
        /// </summary>
        protected int pageId = -1;
        protected int moduleId = -1;
        eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();
        /// <summary>
        /// Renders the weekday name, the day, a two-digit month and a four-digit year, then hours
        /// and minutes on a 24-hour clock.
        /// </summary>
        private string dateTimeFormat = "dddd, d/MM/yyyy | HH:mm";
        #endregion

        #region Properties

        protected Store store;
        protected GeoCountry storeCountry;
        protected Cart cart;
        protected SiteUser siteUser;
        protected DataTable tblCountryList;
        protected ArrayList checkoutErrors;
        CommerceConfiguration commerceConfig;
        protected CultureInfo currencyCulture;
        private bool canCheckoutWithoutAuthentication = false;
        protected TimeZoneInfo TimeZone { get; set; }
        protected double TimeOffset { get; set; }
        #endregion

        #region Page Events
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Request.IsAuthenticated)
            {
                SiteUtils.RedirectToLoginPage(this);
            }

            // Runs after the login check on every request, postbacks included.
            if (SiteUtils.SslIsAvailable()) SiteUtils.ForceSsl();

            LoadSettings();
            PopulateLabels();
            PopulateControls();
        }

        #endregion

        #region Private Methods

        private void PopulateControls()
        {
            // Orders are bound only on the first request; on postbacks the repeater is not rebound
            // here.
            if (!Page.IsPostBack)
            {
                BindOrders();
            }
        }

        private void BindOrders()
        {
            // Without a user record nothing is bound and the repeater renders empty.
            if (siteUser == null) return;
            rptItems.DataSource = repository.OrderGetListByUser(siteUser.UserGuid);
            rptItems.DataBind();
        }

        private void PopulateLabels()
        {
            moduleTitle.Header = eStoreResources.ListOrderHeading;
            ltrTitle.Text = eStoreResources.ListOrderHeading;
            // Set meta titles
            Title = SiteUtils.FormatPageTitle(siteSettings,
                eStoreResources.ListOrderHeading);

            //Set date time format
            TimeOffset = SiteUtils.GetUserTimeOffset();
            // FormatDateTime prefers this zone; TimeOffset is used only when the zone is null.
            TimeZone = SiteUtils.GetUserTimeZone();

        }

        #region Load

        private void LoadSettings()
        {
            commerceConfig = SiteUtils.GetCommerceConfig();

            storeCountry = new GeoCountry(siteSettings.DefaultCountryGuid);
            siteUser = SiteUtils.GetCurrentSiteUser();
            // store is loaded only when the current page holds the module id read in LoadParams;
            // otherwise it stays null.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = eStore.Helpers.StoreHelper.GetStore();
            }
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
        }
        /// <summary>
        /// Treats the value as UTC. With a zone it converts through that zone, so its daylight
        /// rules apply; without one it adds the fixed hour offset, e.g. 02:00 with an offset of 7
        /// gives 09:00. A null value gives an empty string.
        /// </summary>
        public string FormatDateTime(object dateTime, TimeZoneInfo timeZone, double timeOffset)
        {
            var result = string.Empty;
            if (dateTime != null)
            {
                var dt = (DateTime)dateTime;
                result = timeZone != null
                             ? TimeZoneInfo.ConvertTimeFromUtc(dt, timeZone).ToString(dateTimeFormat)
                             : dt.AddHours(timeOffset).ToString(dateTimeFormat);
            }
            return result;
        }
        /// <summary>
        /// Short date in the current culture, with no time-zone shift applied.
        /// </summary>
        public string FormatDateTime(object dateTime)
        {
            string result = string.Empty;
            if (dateTime != null)
            {
                result = ((DateTime)dateTime).ToShortDateString();
            }
            return result;
        }
        /// <summary>
        /// Builds an OrderDetail.aspx address carrying pageid, mid, the order id and b=lo; a null
        /// id gives an empty string.
        /// </summary>
        public string FormatOrderLink(object orderGuid)
        {
            string result = string.Empty;
            if (orderGuid != null)
            {
                result = SiteRoot + "/eStore/OrderDetail.aspx?pageid=" + pageId + "&mid=" + moduleId + "&orderid=" + orderGuid + "&b=lo";
            }

            return result;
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
            // LoadParams must run first because LoadPanels reads the module settings by moduleId.
            this.LoadParams();
            this.LoadPanels();
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);
            this.SuppressPageMenu();
            this.SuppressGoogleAds();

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

/*
 * Shows a signed-in shopper's loyalty point balance, rank and discount rate, the table of point
 * discount tiers and the shopper's own orders. OnInit reads the page and module ids from the query
 * string, lays out side panels from the module's settings and wires the load and paging handlers.
 * Page_Load sends anonymous visitors to login, forces SSL where it is available, loads the current
 * user and settings, then sets headings. Data is bound only on the first request, so postbacks
 * rely on view state and each grid's paging handler rebinds its own grid.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using log4net;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using eStore.Business;
using eStore.Helpers;
using Resources;

namespace eStore.UI
{
    public class UserPointPage : mojoBasePage
    {
        /// <summary>
        /// Both ids default to -1 and are replaced in LoadParams from the "pageid" and "mid" query
        /// values; they are carried into every order detail link.
        /// </summary>
        protected int pageId = -1;
        protected int moduleId = -1;

        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlStoreManager;
        protected ModuleTitleControlCustom moduleTitle;

        protected mojoPanel MojoPanel1;
        protected Literal ltrTitle;

        protected Label lblPointSystem;
        protected mojoGridView grdPointDiscount;

        protected Label lblUserOrder;
        protected mojoGridView grdOrders;
        
        protected Panel pnlPointSystem;
        protected Panel pnlUserPoint;
        protected Literal ltrUserPoint;
        protected Panel pnlUserRank;
        protected Literal ltrUserRank;
        protected Panel pnlUserDiscount;
        protected Literal ltrUserDiscount;
        
        protected CornerRounderBottom cbottom1;

        protected Store store = null;
        protected GeoCountry storeCountry = null;
        protected Cart cart = null;
        protected SiteUser siteUser = null;
        protected DataTable tblCountryList;
        protected ArrayList checkoutErrors;
        private CommerceConfiguration commerceConfig = null;
        protected CultureInfo currencyCulture;
        private eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();

        private bool canCheckoutWithoutAuthentication = false;

        /// <summary>
        /// Filled in LoadSettings from the same SiteUtils calls that feed the TimeOffset and
        /// TimeZone properties in PopulateLabels.
        /// </summary>
        protected double timeOffset = 0;    // this is the offset to user time from server time
        protected TimeZoneInfo timeZone = null;

        private TimeZoneInfo userTimeZone;
        private double userTimeOffset;

        protected TimeZoneInfo TimeZone
        {
            get { return userTimeZone; }
            set { userTimeZone = value; }
        }

        protected double TimeOffset
        {
            get { return userTimeOffset; }
            set { userTimeOffset = value; }
        }

        /// <summary>
        /// Used by the three-argument FormatDateTime: full weekday name, unpadded day, two-digit
        /// month, four-digit year, then 24-hour time after a bar.
        /// </summary>
        private string dateTimeFormat = "dddd, d/MM/yyyy | HH:mm";

        protected void Page_Load(object sender, EventArgs e)
        {
            // The return keeps settings and data from loading for a request that is already being
            // redirected.
            if (!Request.IsAuthenticated)
            {
                SiteUtils.RedirectToLoginPage(this);
                return;
            }

            if (SiteUtils.SslIsAvailable()) SiteUtils.ForceSsl();

            LoadSettings();
            PopulateLabels();
            
            PopulateControls();
        }

        private void PopulateControls()
        {
            // Grids and the point summary are bound once; later postbacks keep their contents from
            // view state unless a paging handler rebinds.
            if (!Page.IsPostBack)
            {
                BindGrid();
                BindGridOrder();
                BindUserPoint();
            }
        }

        private void BindUserPoint()
        {
            if (siteUser != null)
            {
                var point = repository.PointGetOne(siteUser.UserId);
                // With no point record for the user, none of the labels are set and the panels
                // keep their markup visibility.
                if (point != null)
                {
                    ltrUserPoint.Text = Resources.eStoreResources.UserPoint + ": " + point.Point;
                    // The discount tier is looked up by the user's point total; if none matches,
                    // rank and discount panels are hidden but the point total stays shown.
                    var discount = repository.PointDiscountGetOne(point.Point);
                    if (discount != null)
                    {
                        ltrUserRank.Text = Resources.eStoreResources.Rank + ": " + discount.Rank;
                        ltrUserDiscount.Text = Resources.eStoreResources.DiscountRateLabel + ": " + discount.DiscountRate + "%";
                    }
                    else
                    {
                        pnlUserRank.Visible = false;
                        pnlUserDiscount.Visible = false;
                    }
                }
            }
            else
            {
                pnlUserPoint.Visible = false;
            }
        }
        protected string GetOrderStatus(string sGuid)
        {
            if (string.IsNullOrEmpty(sGuid))
            {
                return Resources.eStoreResources.OrderStatusNone;
            }
            else if (!(sGuid.Length == 36))
            {
                return Resources.eStoreResources.OrderStatusNone;
            }
            else
            {
                Guid orderStateGuid = new Guid(sGuid);

                return StoreHelper.GetOrderStatusName(orderStateGuid);
            }
        }


        private void BindGrid()
        {
            if (siteUser != null)
            {
                var lstDiscount = repository.PointDiscountGetAll();
				grdPointDiscount.DataSource = lstDiscount;
				// Paging is turned on only when there are more than 20 tiers.
				grdPointDiscount.AllowPaging = (lstDiscount.Count > 20);
                grdPointDiscount.DataBind();
            }
        }

        private void BindGridOrder()
        {
            var lstOrder = repository.OrderGetListByUser(siteUser.UserGuid);
            // With exactly 10 orders paging stays off; with 11 it turns on at 10 rows a page.
            grdOrders.AllowPaging = (lstOrder.Count > 10);
            grdOrders.PageSize = 10;
            grdOrders.DataSource = lstOrder;
            grdOrders.DataBind();
        }

        private void grdPointDiscount_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new index must be set before rebinding, because PopulateControls does not bind
            // on postbacks.
            grdPointDiscount.PageIndex = e.NewPageIndex;
            BindGrid();
        }

        private void grdOrders_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdOrders.PageIndex = e.NewPageIndex;
            BindGridOrder();
        }

        private void PopulateLabels()
        {
            moduleTitle.Header = Resources.eStoreResources.UserPointHeading;
            ltrTitle.Text = Resources.eStoreResources.UserPointHeading;
            // TimeOffset and TimeZone are set here so grid templates calling FormatDateTime can
            // pass them.
            Title = SiteUtils.FormatPageTitle(siteSettings, Resources.eStoreResources.UserPointHeading);

            TimeOffset = SiteUtils.GetUserTimeOffset();
            TimeZone = SiteUtils.GetUserTimeZone();

            // Header text is set by column position, so the grid's columns must keep this order:
            // rank, minimum points, maximum points, discount rate.
            grdPointDiscount.Columns[0].HeaderText = Resources.eStoreResources.Rank;
            grdPointDiscount.Columns[1].HeaderText = Resources.eStoreResources.PointMin;
            grdPointDiscount.Columns[2].HeaderText = Resources.eStoreResources.PointMax;
            grdPointDiscount.Columns[3].HeaderText = Resources.eStoreResources.DiscountRate;

            grdOrders.Columns[0].HeaderText = Resources.eStoreResources.DayCreated;
            grdOrders.Columns[1].HeaderText = Resources.eStoreResources.OrderStatusLabel;
            grdOrders.Columns[2].HeaderText = Resources.eStoreResources.CartOrderTotalLabel;
            grdOrders.Columns[3].HeaderText = Resources.eStoreResources.Point;

            lblPointSystem.Text = Resources.eStoreResources.PointSystem;
            lblUserOrder.Text = Resources.eStoreResources.UserOrder;
        }

        public string ShowPoint(object orderTotal)
        {
            // Expects a boxed decimal; the total is truncated to an integer, then divided by 10000
            // with integer division, so 125000.75 gives 12 and 9999 gives 0.
            if (orderTotal == null) return string.Empty;
            decimal total = (decimal)orderTotal;
            return (((int)total) / 10000).ToString();
        }
        

        private void LoadSettings()
        {

            commerceConfig = SiteUtils.GetCommerceConfig();

            storeCountry = new GeoCountry(siteSettings.DefaultCountryGuid);

            siteUser = SiteUtils.GetCurrentSiteUser();

            timeOffset = SiteUtils.GetUserTimeOffset();
            timeZone = SiteUtils.GetUserTimeZone();

            // The store is loaded only when the current page holds the module named by the "mid"
            // query value.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            // The "mid" value is read with the extra true argument that the "pageid" lookup does
            // not pass.
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
        }

        public string FormatDateTime(object dateTime
           , TimeZoneInfo timeZone, double timeOffset)
        {
            string date = String.Empty;
            if (dateTime != null)
            {
                // Unboxing a boxed DateTime into DateTime? works, so bound date values can be
                // passed in directly.
                DateTime? dt = (DateTime?)dateTime;
                // With a time zone the stored value is treated as UTC and converted; otherwise the
                // fixed hour offset is added, e.g. an offset of 7 moves 02:00 to 09:00.
                if (timeZone != null)
                {
                    date = TimeZoneInfo.ConvertTimeFromUtc(dt.Value, timeZone).ToString(dateTimeFormat);
                }
                else
                {
                    date = dt.Value.AddHours(timeOffset).ToString(dateTimeFormat);
                }
            }
            return date;

        }

        public string FormatDateTime(object dateTime)
        {
            string date = String.Empty;
            if (dateTime != null)
            {
                DateTime? dt = (DateTime?)dateTime;

                // This overload does no time zone conversion and prints the short date of the
                // current culture.
                date = dt.Value.ToShortDateString();

            }
            return date;

        }
        public string FormatOrderLink(object orderGuid)
        {
            string link = string.Empty;
            if (orderGuid != null)
            {
                // The order Guid is appended as its string form; a null Guid gives an empty link
                // rather than a broken URL.
                link = SiteRoot + "/eStore/OrderDetail.aspx?pageid=" + pageId + "&mid=" + moduleId + "&orderid=" + orderGuid;

            }
            return link;
        }

        protected override void OnPreInit(EventArgs e)
        {
            // Set before base.OnPreInit runs so the setting is in place during the base pre-init
            // handling.
            AllowSkinOverride = true;

            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            // LoadParams must come first: LoadPanels reads module settings by moduleId, which is
            // still -1 until the query string is parsed.
            LoadParams();
            LoadPanels();

            base.OnInit(e);

            Load += new EventHandler(Page_Load);
            grdPointDiscount.PageIndexChanging += new GridViewPageEventHandler(grdPointDiscount_PageIndexChanging);
            grdOrders.PageIndexChanging += new GridViewPageEventHandler(grdOrders_PageIndexChanging);
            SuppressPageMenu();
            SuppressGoogleAds();
        }

        private void LoadPanels()
        {
            // Settings from this module replace the default configuration built in the field
            // initializer, and they decide which side panels are shown.
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);
            LoadSideContent(
                config.ShowLeftPanelSetting,
                config.ShowRightPanelSetting,
                config.ShowTopPanelSetting,
                config.ShowBottomPanelSetting,
                config.ShowCenterPanelSetting);
        }
    }
}

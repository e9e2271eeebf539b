/*
 * Builds an admin sales report for the current site: a month-by-month sales grid, an all-time
 * revenue line, revenue grouped by module and by user, and a line chart of monthly sales. OnInit
 * wires Page_Load and the chart's render handler. Page_Load forces SSL when available and sends
 * users to AccessDenied.aspx unless they are an admin, a site editor or in the commerce report
 * roles. Otherwise it sets the labels and then binds the data. The monthly sales table is kept in
 * salesByMonthData and shared by the grid and the chart, so whichever needs it first loads it.
 */
namespace eStore.UI
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Web.UI.HtmlControls;
    using System.Web.Configuration;
    using System.Web.Caching;
    using System.Web.Profile;
    using mojoPortal.Business;
    using mojoPortal.Business.WebHelpers;
    using mojoPortal.Web;
    using mojoPortal.Web.Controls;
    using mojoPortal.Web.Framework;
    using mojoPortal.Web.Editor;
    using mojoPortal.Web.UI;
    using System.Drawing;
    using Resources;
    using ZedGraph;
    using ZedGraph.Web;
    using eStore.Helpers;

    public class SalesSummaryPage : mojoBasePage
    {
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnl1;
        protected mojoPanel MojoPanel1;
        protected HyperLink lnkThisPage;
        protected Literal ltrTitle;
        protected Literal litAllTimeRevenue;
        protected ZedGraphWeb zgSales;
        protected mojoGridView grdSales;
        protected mojoGridView grdSalesByModule;
        protected mojoGridView grdTopCustomers;
        protected HyperLink lnkAllItems;
        protected CornerRounderBottom cbottom1;

        /// <summary>
        /// Culture used to format the all-time revenue figure; it is the request's current culture.
        /// </summary>
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        /// <summary>
        /// Loaded lazily by PopulateControls or OnRenderUserChart, whichever needs it first, so the
        /// same rows feed both the grid and the chart.
        /// </summary>
        private DataTable salesByMonthData = null;
        protected bool IsAdmin = false;
        private bool isSiteEditor = false;
        private bool isCommerceReportViewer = false;
        
        protected void Page_Load(object sender, EventArgs e)
        {
            if (SiteUtils.SslIsAvailable()) { SiteUtils.ForceSsl(); }

            LoadSettings();
            // Any one of the three flags is enough to see the report; with none of them, nothing
            // is populated.
            if (
                (!IsAdmin)&&(!isSiteEditor)
                &&(!isCommerceReportViewer)
                )
            {
                WebUtils.SetupRedirect(this, SiteRoot + "/AccessDenied.aspx");
                return;
            }

            PopulateLabels();
            PopulateControls();

        }

        /// <summary>
        /// Only null, or a value whose string form equals Guid.Empty's, gives false; any other
        /// value gives true.
        /// </summary>
        protected bool CheckNameVisible(object userGuid)
        {
            if (userGuid == null) { return false; }

            if (userGuid.ToString() != Guid.Empty.ToString())
            {
                return true;
            }
            
            return false;
        }
        
        private void PopulateControls()
        {
            if (salesByMonthData == null)
            {
                salesByMonthData = CommerceReport.GetSalesByYearMonthBySite(siteSettings.SiteGuid);

            }

            // If no monthly data comes back, the method stops here, leaving the revenue text and
            // the module and customer grids unset.
            if (salesByMonthData == null) { return; }

            grdSales.DataSource = salesByMonthData;
            grdSales.DataBind();

            decimal allTimeRevenue = CommerceReport.GetAllTimeRevenueBySite(siteSettings.SiteGuid);
            // The decimal is turned into text and formatted by StoreHelper.FormatPrice, then
            // placed into the resource format string with currencyCulture.
            litAllTimeRevenue.Text = string.Format(
                currencyCulture,
                eStoreResources.AllTimeRevenueFormatString,
                StoreHelper.FormatPrice(allTimeRevenue.ToString(), currencyCulture)
                );

            // DataBind must run inside the using block, because the reader is forward-only and is
            // disposed when the block ends.
            using (IDataReader reader = CommerceReport.GetSalesGroupedByModule(siteSettings.SiteGuid))
            {
                grdSalesByModule.DataSource = reader;
                grdSalesByModule.DataBind();
            }

            using (IDataReader reader = CommerceReport.GetSalesGroupedByUser(siteSettings.SiteGuid))
            {
                grdTopCustomers.DataSource = reader;
                grdTopCustomers.DataBind();
            }
        }

        /// <summary>
        /// Runs as the chart's RenderGraph handler, registered in OnInit; it draws into the first
        /// pane of the master pane.
        /// </summary>
        private void OnRenderUserChart(ZedGraphWeb z, System.Drawing.Graphics g, MasterPane masterPane)
        {
            GraphPane myPane = masterPane[0];
            myPane.Title.Text = eStoreResources.SalesByMonthChartLabel;
            myPane.XAxis.Title.Text = eStoreResources.SalesByMonthChartMonthLabel;
            myPane.YAxis.Title.Text = eStoreResources.SalesByMonthChartSalesLabel;


            PointPairList points = new PointPairList();

            if (salesByMonthData == null)
            {
                salesByMonthData = CommerceReport.GetSalesByYearMonthBySite(siteSettings.SiteGuid);

            }

            // Each row needs Y, M and Sales columns; a row with M = 3 becomes day 1 of month 3 of
            // year Y on the date axis, with Sales as its height.
            foreach (DataRow row in salesByMonthData.Rows)
            {
                double xVal = new XDate(Convert.ToInt32(row["Y"]), Convert.ToInt32(row["M"]), 1);
                double yVal = Convert.ToDouble(row["Sales"]);
                points.Add(xVal, yVal);

            }

            LineItem myCurve = myPane.AddCurve(eStoreResources.SalesByMonthChartLabel, points, Color.Blue, SymbolType.Circle);
            myCurve.Line.Fill = new Fill(Color.White, Color.Green, 45F);
            myCurve.Symbol.Fill = new Fill(Color.White);

            // A Date axis makes ZedGraph show the XDate values as dates instead of raw numbers.
            myPane.XAxis.Type = AxisType.Date;
            myPane.XAxis.CrossAuto = true;
            myPane.Chart.Fill = new Fill(Color.White, Color.LightGoldenrodYellow, 45f);


            // AxisChange recomputes the axis ranges from the curve data, so it must come after the
            // curve is added and the axis type is set.
            masterPane.AxisChange(g); //Call this last
        }
        
        private void PopulateLabels()
        {
            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.SalesOverviewReportHeading);
            ltrTitle.Text = Server.HtmlEncode(eStoreResources.SalesOverviewReportHeading);
            
            lnkThisPage.Text = eStoreResources.CommerceReportsLink;
            lnkThisPage.NavigateUrl = SiteRoot + "/eStore/AdminSalesSummary.aspx";

            // Headers are set by column index, so the grids' columns must stay in this order:
            // year, month and sales here; source and sales next; customer, email and sales after
            // that.
            grdSales.Columns[0].HeaderText = eStoreResources.YearLabel;
            grdSales.Columns[1].HeaderText = eStoreResources.MonthLabel;
            grdSales.Columns[2].HeaderText = eStoreResources.SalesLabel;

            grdSalesByModule.Columns[0].HeaderText = eStoreResources.RevenueSourceHeading;
            grdSalesByModule.Columns[1].HeaderText = eStoreResources.SalesLabel;

            grdTopCustomers.Columns[0].HeaderText = eStoreResources.CommerceReportTopCustomersHeading;
            grdTopCustomers.Columns[1].HeaderText = eStoreResources.CartOrderInfoCustomerEmailLabel;
            grdTopCustomers.Columns[2].HeaderText = eStoreResources.SalesLabel;

            lnkAllItems.NavigateUrl = SiteRoot + "/eStore/AdminSalesCustomerReport.aspx";
            lnkAllItems.Text = eStoreResources.CommerceReportSeeAllCustomersLink;

        }

        private void LoadSettings()
        {
            IsAdmin = WebUser.IsAdmin;
            isSiteEditor = SiteUtils.UserIsSiteEditor();
            // Membership in the site's CommerceReportViewRoles gives access without being an admin
            // or site editor.
            isCommerceReportViewer = WebUser.IsInRoles(siteSettings.CommerceReportViewRoles);

        }
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);
            // The chart handler and the image path are set here, before load, so they are in place
            // when the chart renders; each site gets its own rendered image folder.
            zgSales.RenderGraph += new ZedGraphWebControlEventHandler(OnRenderUserChart);
            zgSales.RenderedImagePath = "~/Data/Sites/" + siteSettings.SiteId.ToString() + "/systemfiles/";

            // Side content visibility comes from config keys with these defaults: left and right
            // columns hidden, top and bottom shown, center span request 0.
            bool showLeftColumn = ConfigHelper.GetBoolProperty("ShowLeftColumnAdmin", false);
            bool showRightColumn = ConfigHelper.GetBoolProperty("ShowRightColumnAdmin", false);
            bool showTopColumn = ConfigHelper.GetBoolProperty("ShowTopColumnAdmin", true);
            bool showBottomColumn = ConfigHelper.GetBoolProperty("ShowBottomColumnAdmin", true);
            int centerColumnSpanRequest = ConfigHelper.GetIntProperty("ShowCenterColumnAdmin", 0);

            LoadSideContent(showLeftColumn, showRightColumn, showTopColumn, showBottomColumn, centerColumnSpanRequest);

        }
    }
}

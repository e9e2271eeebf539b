/*
 * Shows one store's orders to module editors one page at a time, with sorting by customer name,
 * completion date or status, per-row status changes, and order deletion that also takes loyalty
 * points back from the buyer. OnInit reads the query-string parameters and wires the grid and
 * button events. Page_Load checks edit rights and then runs LoadSettings, PopulateLabels and
 * PopulateControls, binding the grid only on a plain GET. The page number and the sort state
 * travel only in the query string. The delete, sort and row-command handlers end by redirecting,
 * so the next GET rebuilds the grid from the URL.
 */
using System;
using System.Data;
using System.Configuration;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ud_Utilities;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using mojoPortal.Business;
using eStore.Business;
using eStore.Helpers;
using Resources;
namespace eStore.UI
{
    public class AdminOrderHistoryPage : mojoBasePage
    {
        #region Properties
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlCart;
        protected mojoPanel MojoPanel1;
        protected Literal ltrTitle;
        protected mojoButton btnDelete;
        protected mojoGridView grdOrders;
        protected mojoCutePager pgrOrders;
        protected CornerRounderBottom cbottom1;

        private int pageId = -1;
        private int moduleId = -1;

        /// <summary>
        /// Read from the "pagenumber" + moduleId query parameter in LoadSettings, defaulting to 1.
        /// </summary>
        private int pageNumber = 1;
        private const int pageSize = 15;
        /// <summary>
        /// Set by db.GetOrder through its ref argument and used as the pager's page count.
        /// </summary>
        private int totalPages = 1;
        private string pageNumberParam;
        /// <summary>
        /// True sorts ascending (OrderBy) in BindGrid, false sorts descending.
        /// </summary>
        private bool sorttype = true;
        /// <summary>
        /// 0 sorts by customer first name, 1 by completion date and 2 by status. Any other value
        /// leaves the grid's DataSource unassigned.
        /// </summary>
        private int sortvalue = 0;
        /// <summary>
        /// Shared by BindGrid, while the delete handlers each create their own instance.
        /// </summary>
        private eStoreDB db = new eStoreDB();
        private Store store;
        /// <summary>
        /// Deleting orders is disabled by default.
        /// 
        /// It can be enabled in web.config
        ///         <add key="eStoreAllowDeletingOrders" value="true" />
        /// To use web.config, put the setting near the end of web.config just above
        /// the ending appsettings tag "</appSettings>" that will be toward the end of the file.
        /// </summary>
        protected bool allowDeletingOrders = false;

        
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        protected double timeOffset;
        protected TimeZoneInfo timeZone;

        /// <summary>
        /// Built in LoadSettings, where {0} takes the order value for the admin detail page.
        /// </summary>
        protected string detailUrlFormat = string.Empty;
       
        protected readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];

        #endregion

        #region Event Handlers
        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }
        
        protected override void OnInit(EventArgs e)
        {
            LoadParams(); // Needed during OnInit to wire up Events 
            // LoadPanels reads moduleId, so LoadParams has to run before it.
            LoadPanels();
            
            base.OnInit(e);

            this.Load += new EventHandler(this.Page_Load);
            // Handlers are attached in OnInit so they are in place before postback events are
            // raised.
            grdOrders.RowCommand += new GridViewCommandEventHandler(grdOrders_RowCommand);
            grdOrders.Sorting += new GridViewSortEventHandler(grdOrders_Sorting);
            grdOrders.RowDataBound += new GridViewRowEventHandler(grdOrders_RowDataBound);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            SuppressPageMenu();
        }

        /// <summary>
        /// Adds a confirmation prompt to each data row's single-delete image button. Rows without
        /// one are skipped.
        /// </summary>
        void grdOrders_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton deletebutton = e.Row.FindControl("ibtnDelete") as ImageButton;
                if (deletebutton == null) return;
                Utilities.AddConfirmButton(deletebutton, eStoreResources.ConfirmDelete);
            }
        }

        /// <summary>
        /// Walks every grid row, not only the checked ones. So each row's checkbox must carry
        /// parseable relorder and reluser GUID attributes, or the Guid constructor throws before
        /// Checked is tested.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            eStoreDB db = new eStoreDB();

            for (int i = 0; i < grdOrders.Rows.Count; i++)
            {
                CheckBox cbSelect = (CheckBox)grdOrders.Rows[i].FindControl("ckbdelete");
                Guid relorder = new Guid(cbSelect.Attributes["relorder"]);
                Guid reluser = new Guid(cbSelect.Attributes["reluser"]);

                if (cbSelect.Checked)
                {
                    ud_eStoreOrder order = db.OrderGetOne(relorder);
                    SiteUser user = new SiteUser(siteSettings, reluser);
                    ud_eStorePoint point = db.PointGetOne(user.UserId);
                    // An order already deleted (in another tab, say) is skipped; the others still go.
                    if (order == null)
                        continue;

                    db.OrderDelete(order);
                    
                    if (order.OrderTotal.HasValue)
                    {
                        if (point != null)
                        {
                            // Points are the order total divided by 10000, with the fraction
                            // dropped. An OrderTotal of 255000 removes 25 points, so a balance of
                            // 100 becomes 75.
                            long dPoint = point.Point - (long)(order.OrderTotal.Value / 10000);
                            db.PointUpdate(user.UserId, dPoint);
                        }
                    }
                }
            }
            
            // Redirecting to the same URL turns the postback into a GET, so PopulateControls
            // rebinds the grid without the deleted orders.
            WebUtils.SetupRedirect(this, Request.RawUrl);
        }

        private void grdOrders_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Clicking the column already in use flips the direction, while a new column keeps the
            // current direction. With sortvalue 1 ascending, clicking column 1 gives descending,
            // and clicking column 2 then sorts status descending. SortExpression must be numeric
            // for Convert.ToInt32.
            if (Convert.ToInt32(e.SortExpression) == sortvalue)
            {
                sorttype = !sorttype;   
            }
            sortvalue = Convert.ToInt32(e.SortExpression);
            // Sort state lives only in the query string. The old query is stripped and rebuilt so
            // repeated sorts do not stack parameters.
            // Without a referrer the postback's own address, the same page, is used.
            string url = (Request.UrlReferrer ?? Request.Url).ToString();
            int i = url.IndexOf("?");

            if (i != -1)
            {
                url = url.Remove(i);
            }
            // The page parameter name includes the module id. With mid 5 on page 2 the URL carries
            // pagenumber5=2, so the page is kept across the sort.
            url = url + "?sorttype=" + sorttype + "&sortvalue=" + sortvalue + "&pageid=" + pageId + "&mid=" + moduleId
                + "&pagenumber" + moduleId + "=" + pageNumber;

            WebUtils.SetupRedirect(this, url);
        }

        void grdOrders_RowCommand(object sender, GridViewCommandEventArgs e)
        {

            if (e.CommandName.Equals("DeleteItem")) //this if is only needed if we are handling more than one command
            {
                ImageButton btnDelete = e.CommandSource as ImageButton;
                eStoreDB db = new eStoreDB();
                // CommandArgument holds the order GUID, and the button's "rel" attribute holds the
                // owning user's GUID.
                ud_eStoreOrder order = db.OrderGetOne(new Guid(e.CommandArgument.ToString()));
                if (btnDelete != null)
                {
                    Guid reluser = new Guid(btnDelete.Attributes["rel"]);
                    SiteUser user = new SiteUser(siteSettings, reluser);
                    ud_eStorePoint point = db.PointGetOne(user.UserId);
                    // The order is looked up before the null check, and a missing order ends the
                    // handler without a redirect.
                    if (order == null)
                        return;

                    db.OrderDelete(order);

                    if (order.OrderTotal.HasValue)
                    {
                        if (point != null)
                        {
                            // Same deduction as the bulk delete: the order total / 10000,
                            // truncated.
                            long dPoint = point.Point - (long)(order.OrderTotal.Value / 10000);
                            db.PointUpdate(user.UserId, dPoint);
                        }
                    }

                }

                // Runs whether or not the command source was an ImageButton.
                WebUtils.SetupRedirect(this, Request.RawUrl);
            }

            if (e.CommandName.Equals("UpdateStatus"))
            {
                ImageButton btnUpdate = e.CommandSource as ImageButton;
                if (btnUpdate != null)
                {
                    // Here "rel" holds the order GUID, and "relindex" is the row's index in the
                    // grid, used to find that row's status selector.
                    Guid relorder = new Guid(btnUpdate.Attributes["rel"]);
                    Order inOrder = new Order(relorder);
                    int relindex = Convert.ToInt32(btnUpdate.Attributes["relindex"]);
                    ISettingControl orderStatusControl = (ISettingControl)grdOrders.Rows[relindex].FindControl("orderStatusControl");

                    string status = orderStatusControl.GetValue();
                    
                    // Only a 36-character value, the hyphenated GUID text form, is applied.
                    // Anything else leaves the order unchanged.
                    if (status.Length == 36)
                    {
                        Guid relstatus = new Guid(status);
                        inOrder.StatusGuid = relstatus;
                        inOrder.Save();

                        if (relstatus == OrderStatus.OrderStatusCancelledGuid || relstatus == OrderStatus.OrderStatusNoneGuid) //cancelled or none
                        {
                            // Cancelled and none statuses also remove the order from the
                            // CommerceReport data, while the order itself is saved with the new
                            // status.
                            CommerceReport.DeleteOrder(inOrder.OrderGuid);
                        }
                    }

                }

                WebUtils.SetupRedirect(this, Request.RawUrl);
            }


        }

       
        #endregion


        #region Helper Methods

        private void PopulateControls()
        {
            // Postbacks skip binding. Their handlers read the posted rows and then redirect, and
            // the resulting GET binds fresh data.
            if (Page.IsPostBack) return;

            BindGrid();

        }

        private void BindGrid()
        {
            // store stays null when the current page does not contain the module (see
            // LoadSettings), and then the grid is left unbound.
            if (store == null) return;

            // GetOrder returns a single page of pageSize orders for the store and updates
            // totalPages. The sorting below reorders only that page's rows, not the whole order
            // list.
            List<ud_eStoreOrder> orders = db.GetOrder(pageSize, store.Guid, ref totalPages, pageNumber);
            List<OrderHistoryList> orderList = new List<OrderHistoryList>();

            foreach (ud_eStoreOrder order in orders)
            {
                OrderHistoryList ohl = new OrderHistoryList
                {
                    UserGuid = order.UserGuid,
                    OrderGuid = order.OrderGuid,
                    Completed = order.Completed,
                    CustomerFirstName = order.CustomerFirstName,
                    CustomerEmail = order.CustomerEmail,
                    OrderTotal = order.OrderTotal,
                    Status = GetOrderStatus(order.StatusGuid.Value.ToString()),
                    StatusGuid = order.StatusGuid,
                };

                orderList.Add(ohl);
            }

            if (!sorttype)
            {
                switch (sortvalue)
                {
                    case 0:
                        grdOrders.DataSource = orderList.OrderByDescending(o => o.CustomerFirstName);
                        break;
                    case 1:
                        grdOrders.DataSource = orderList.OrderByDescending(o => o.Completed);
                        break;

                    case 2:
                        grdOrders.DataSource = orderList.OrderByDescending(o => o.Status);
                        break;
                }
            }
            else
            {
                switch (sortvalue)
                {
                    case 0:
                        grdOrders.DataSource = orderList.OrderBy(o => o.CustomerFirstName);
                        break;
                    case 1:
                        grdOrders.DataSource = orderList.OrderBy(o => o.Completed);
                        break;

                    case 2:
                        grdOrders.DataSource = orderList.OrderBy(o => o.Status);
                        break;
                    
                }

            }

            grdOrders.PageIndex = pageNumber;
            grdOrders.PageSize = pageSize;
            grdOrders.DataBind();

            // After binding, each row's status selector is set from the relstatus attribute on the
            // same row's checkbox, so the dropdown shows the stored status.
            for (int i = 0; i < grdOrders.Rows.Count; i++)
            {
                CheckBox cbSelect = (CheckBox)grdOrders.Rows[i].FindControl("ckbdelete");
                ISettingControl orderStatusControl = (ISettingControl)grdOrders.Rows[i].FindControl("orderStatusControl");
                Guid relstatus = new Guid(cbSelect.Attributes["relstatus"]);
                orderStatusControl.SetValue(relstatus.ToString());
            }

            // The pager substitutes the page number for {0}. The sort parameters are repeated so
            // paging keeps the chosen order.
            string pageUrl = SiteUtils.GetNavigationSiteRoot() + "/eStore/AdminOrderHistory.aspx?sorttype=" + sorttype + "&sortvalue=" + sortvalue + "&pageid=" + pageId.ToInvariantString() + "&amp;mid=" + moduleId.ToInvariantString() + "&amp;pagenumber" + moduleId.ToInvariantString() + "={0}";

            pgrOrders.PageURLFormat = pageUrl;
            pgrOrders.ShowFirstLast = true;
            pgrOrders.CurrentIndex = pageNumber;
            pgrOrders.PageSize = pageSize;
            pgrOrders.PageCount = totalPages;

            // With only one page the pager is hidden.
            pgrOrders.Visible = (totalPages > 1);


        }

        /// <summary>
        /// Null, empty or non-36-character input gives the "none" label, so "" returns
        /// OrderStatusNone. A well-formed GUID is looked up by StoreHelper for its display name.
        /// </summary>
        protected string GetOrderStatus(string sGuid)
        {
            if (string.IsNullOrEmpty(sGuid))
            {
                return eStoreResources.OrderStatusNone;
            }
            if (sGuid.Length != 36)
            {
                return eStoreResources.OrderStatusNone;
            }

            Guid statusGuid = new Guid(sGuid);
            return eStore.Helpers.StoreHelper.GetOrderStatusName(statusGuid);
        }

      
        private void PopulateLabels()
        {
            // The web.config value overrides the false default. It controls both the bulk delete
            // button and the visibility of the first grid column.
            allowDeletingOrders = ConfigHelper.GetBoolProperty("eStoreAllowDeletingOrders", allowDeletingOrders);
            btnDelete.Visible = allowDeletingOrders;

            if (Master != null)
            {
                Control c = Master.FindControl("Breadcrumbs");
                if (c != null)
                {
                    BreadcrumbsControl crumbs = (BreadcrumbsControl)c;
                    crumbs.ForceShowBreadcrumbs = true;
                    crumbs.AddedCrumbs = "<a href='" + SiteRoot + "/eStore/AdminDashboard.aspx?pageid=" + pageId.ToString()
                        + "&mid=" + moduleId.ToString() + "' class='selectedcrumb'>" + eStoreResources.StoreManagerHeading + "</a> > "
                        + "<a class='unselectedcrumb'>" + eStoreResources.OrderHistoryAdminLink + "</a>";
                }
            }

            ltrTitle.Text = eStoreResources.OrderHistoryAdminLink;
            this.Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.OrderHistoryAdminLink);
            // Headers are set by fixed column index, so reordering the grid's columns requires
            // updating these indexes. Column 1's header is not touched here.
            grdOrders.Columns[2].HeaderText = eStoreResources.OrderHistoryCustomerHeading;
            grdOrders.Columns[3].HeaderText = eStoreResources.CartOrderInfoCustomerEmailLabel;
            grdOrders.Columns[4].HeaderText = eStoreResources.OrderHistoryOrderTotalHeader;
            grdOrders.Columns[5].HeaderText = eStoreResources.OrderHistoryDateHeader;
            grdOrders.Columns[6].HeaderText = eStoreResources.OrderStatusLabel;
            grdOrders.Columns[0].Visible = allowDeletingOrders;

        }

        private void LoadSettings()
        {

            // The store is loaded only when the module sits on the current page, which is what
            // makes BindGrid's null check matter.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }
            pageNumberParam = "pagenumber" + moduleId.ToInvariantString();
            // Uses the module-specific parameter name built on the line above, falling back to
            // page 1.
            pageNumber = WebUtils.ParseInt32FromQueryString(pageNumberParam, 1);

            timeOffset = SiteUtils.GetUserTimeOffset();
            timeZone = SiteUtils.GetUserTimeZone();

            detailUrlFormat = SiteUtils.GetNavigationSiteRoot() + "/eStore/AdminOrderDetail.aspx?pageid=" + pageId.ToInvariantString()
                + "&amp;mid=" + moduleId.ToInvariantString() + "&order={0}";
        }


        private void LoadParams()
        {

            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);
            sorttype = WebUtils.ParseBoolFromQueryString("sorttype", sorttype);
            sortvalue = WebUtils.ParseInt32FromQueryString("sortvalue", sortvalue);

        }

        private void LoadPanels()
        {
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);

            LoadSideContent(false, false, true, true, 0);
        }
        #endregion
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.EnableViewState = true;

            // Requests are moved to SSL whenever the site reports it is available.
            if (SiteUtils.SslIsAvailable()) { SiteUtils.ForceSsl(); }

            // Load runs before postback events in the page lifecycle, so this edit-rights check
            // comes before the sort, delete and status handlers.
            if (!UserCanEditModule(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }
            // LoadSettings must run first: it sets store and pageNumber, which PopulateControls
            // needs through BindGrid.
            LoadSettings();
            PopulateLabels();
            PopulateControls();
            
        }
    }
}

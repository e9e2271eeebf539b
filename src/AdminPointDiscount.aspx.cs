/*
 * Serves an admin page for listing, creating, editing and deleting point-discount tiers, each with
 * a rank, a minimum and maximum point count and a discount rate. OnInit reads the page and module
 * ids from the query string, and Page_Load then loads the store, the tier selected by the "g"
 * query value, and the current user before checking edit rights. On the first request the grid
 * lists every tier and the form shows the selected one. Save and delete go to the repository and
 * then redirect back to the page without "g", so the form reopens in new-item mode. A small
 * configuration class at the end reads menu settings from a settings hashtable and from the query
 * string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Controls;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using Resources;

namespace eStore.UI
{
    #region Imports

    
    using eStore.Helpers;
    using eStore.Business;

    #endregion

    /// <summary>
    /// Administrator items page
    /// </summary>
    public class AdminPointDiscountPage : mojoBasePage
    {
        /// <summary>
        /// Rows per grid page; paging is turned on only when there are more tiers than this.
        /// </summary>
        private const int pageSize = 20;


        private int pageId = -1;
        private int moduleId = -1;
        /// <summary>
        /// Empty means the form creates a new tier; any other value selects the tier that Save
        /// updates and Delete removes.
        /// </summary>
        private Guid itemGuid = Guid.Empty;

        private string pageNumberParam;
        /// <summary>
        /// Replaced in LoadSettings by the repository lookup for itemGuid, so its value depends on
        /// what that lookup returns.
        /// </summary>
        private ud_eStorePointDiscount item = new ud_eStorePointDiscount();
        
        /// <summary>
        /// Rebuilt from the module settings in LoadPanels.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();

        private readonly eStoreDB repository = new eStoreDB();

        protected string DeleteLinkImage = WebConfigSettings.DeleteLinkImage;
        protected string EditContentImage = WebConfigSettings.EditContentImage;


        private SiteUser siteUser;
        /// <summary>
        /// Stays null unless the current page contains this module; while it is null the grid and
        /// form are not filled.
        /// </summary>
        private Store store;

        protected mojoPanel mp1;
        protected mojoPanel MojoPanel1;
        protected CornerRounderTop ctop1;


        protected Panel pnlPointDiscount;

        protected HyperLink lnkStoreMenu;
        protected HyperLink lnkCurrentPage;
        protected Literal ltrTitle;

        protected UpdatePanel UpdatePanel1;
        protected mojoGridView grdPointDiscount;

        #region Component Designer



        protected SiteLabel slRank;
        protected TextBox txtRank;
        protected RequiredFieldValidator rfvRank;

        protected SiteLabel slPointMin;
        protected TextBox txtPointMin;
        protected RequiredFieldValidator rfvPointMin;

        protected SiteLabel slPointMax;
        protected TextBox txtPointMax;
        protected RequiredFieldValidator rfvPointMax;

        protected SiteLabel slDiscountRate;
        protected TextBox txtDiscountRate;
        protected RequiredFieldValidator rfvDiscountRate;

        protected HyperLink lnkAddNew;

        protected mojoButton btnAddNew;
        protected mojoButton btnSave;
        protected mojoButton btnDelete;

        protected CornerRounderBottom cbottom1;

        #endregion

        /// <summary>
        /// Runs after OnInit, so moduleId and pageId are already parsed when LoadSettings and the
        /// access check use them.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.EnableViewState = true;

            LoadSettings();

            if (!UserCanEditModule(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            

            SetupCss();
            

            PopulateLabels();

            // Filling the controls only on the first request keeps posted-back form values from
            // being overwritten before the Save handler reads them.
            if(!Page.IsPostBack)
            {
                PopulateControls();
                
            }
            
        }


        private void PopulateControls()
        {
            if (store == null) { return; }
            
            if (!Page.IsPostBack)
            {
                BindGrid();
                BindEdit();
                
            }
        }

        /// <summary>
        /// Copies the loaded tier into the text boxes; if no tier was loaded, the boxes keep their
        /// markup values.
        /// </summary>
        private void BindEdit()
        {
            if (item == null) { return; }

            txtDiscountRate.Text = item.DiscountRate.ToString();
            txtPointMax.Text = item.PointMax.ToString();
            txtPointMin.Text = item.PointMin.ToString();
            txtRank.Text = item.Rank;

        }

        /// <summary>
        /// Loads every tier in one call and lets the grid page through the list in memory. For
        /// example, 20 tiers give one page without paging links, while 21 turn paging on and show
        /// 20 plus 1.
        /// </summary>
        private void BindGrid()
        {
            if (store == null) { return; }

            List<ud_eStorePointDiscount> pointDiscountList = repository.PointDiscountGetAll();


            grdPointDiscount.DataSource = pointDiscountList;
            grdPointDiscount.AllowPaging = pointDiscountList.Count > pageSize;

            grdPointDiscount.DataBind();

        }

        /// <summary>
        /// Builds the query string that selects a tier for editing, for example pageId 3, moduleId
        /// 7 and a tier guid give "?pageid=3&amp;mid=7&amp;g=" followed by that guid.
        /// </summary>
        protected string BuildPointDiscountQueryString(string itemGuid)
        {
            string link;

            link = "?pageid=" + pageId.ToString(CultureInfo.InvariantCulture)
                + "&mid=" + moduleId.ToString(CultureInfo.InvariantCulture)
                + "&g=" + itemGuid;

            return link;
        }



        /// <summary>
        /// Create a confirmation dialog asking the user to confirm the deletion of the item
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdPointDiscount_RowDataBound(object sender, GridViewRowEventArgs e)
        {
            // Only data rows carry the delete image button; header, footer and pager rows are
            // skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton deleteButton = e.Row.FindControl("ibtnDelete") as ImageButton;
                ud_Utilities.Utilities.AddConfirmButton(deleteButton, Resources.eStoreResources.ConfirmDelete);

            }
        }

        /// <summary>
        /// Process the item clicked in the GRID
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void grdPointDiscount_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The command argument must be a guid string; new Guid throws a FormatException on any
            // other text, and an all-zero guid is ignored.
            if (e.CommandName.Equals("DeleteItem"))
            {
                Guid selectedItem = new Guid(e.CommandArgument.ToString());
                if (selectedItem != Guid.Empty)
                {
                    
                    repository.PointDiscountDelete(selectedItem);

                    // Redirects so the grid is rebuilt from the stored data after the delete.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Populate labels from resource file
        /// </summary>
        private void PopulateLabels()
        {
            lnkStoreMenu.Text = eStoreResources.StoreManagerHeading;
            lnkStoreMenu.NavigateUrl = SiteRoot + "/eStore/AdminDashboard.aspx?pageid=" +
                                       pageId.ToString(CultureInfo.InvariantCulture) + "&mid=" +
                                       moduleId.ToString(CultureInfo.InvariantCulture);

            lnkCurrentPage.Text = eStoreResources.PointDiscountAdminLink;
            lnkCurrentPage.NavigateUrl = Request.Url.ToString();

            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.PointDiscountAdminLink);
            ltrTitle.Text = eStoreResources.PointDiscountAdminLink;

            // Headers are set by position, so the grid markup must define at least four columns in
            // the order rank, minimum, maximum, rate.
            grdPointDiscount.Columns[0].HeaderText = eStoreResources.Rank;
            grdPointDiscount.Columns[1].HeaderText = eStoreResources.PointMin;
            grdPointDiscount.Columns[2].HeaderText = eStoreResources.PointMax;
            grdPointDiscount.Columns[3].HeaderText = eStoreResources.DiscountRate;

            grdPointDiscount.PageSize = pageSize;

            btnAddNew.Text = eStoreResources.ButtonNew;

            // Posts to the page URL without "g", which brings the form back in new-item mode.
            btnAddNew.PostBackUrl = SiteRoot + "/eStore/AdminPointDiscount.aspx?pageid="
                + pageId.ToString(CultureInfo.InvariantCulture)
                + "&mid=" + moduleId.ToString(CultureInfo.InvariantCulture);


            btnSave.Text = eStoreResources.ButtonSave;
            btnDelete.Text = eStoreResources.ButtonDelete;

            // Delete is shown only when an existing tier is selected.
            btnDelete.Visible = itemGuid != Guid.Empty;


        }

        private void LoadSettings()
        {

            // The store is looked up only when the module belongs to the current page, which
            // limits the page to a module placed on it.
            if (CurrentPage.ContainsModule(moduleId)) { store = StoreHelper.GetStore(); }

            // For example, moduleId 12 gives the parameter name "pagenumber12".
            pageNumberParam = "pagenumber" + moduleId.ToString(CultureInfo.InvariantCulture);


            // Keeps Guid.Empty when "g" is absent, which leads Save to create a new tier.
            itemGuid = WebUtils.ParseGuidFromQueryString("g", itemGuid);

            WebUtils.ParseInt32FromQueryString(pageNumberParam, 1);

            item = repository.PointDiscountGetOne(itemGuid);

            if (siteUser == null) { siteUser = SiteUtils.GetCurrentSiteUser(); }

        }

        /// <summary>
        /// Adds the store stylesheet link to the master page's StyleSheet control once; the ID
        /// check stops a second copy, and the method does nothing without a master page or
        /// StyleSheet control.
        /// </summary>
        protected virtual void SetupCss()
        {
            if (Page.Master == null) { return; }
            StyleSheet styleSheet = (StyleSheet)Page.Master.FindControl("StyleSheet");
            if (styleSheet == null) { return; }
            if (styleSheet.FindControl("styleestore") != null) { return; }

            Literal link = new Literal();
            link.ID = "styleestore";
            link.Text = "<link href='" + SiteUtils.GetSkinBaseUrl() + "styleestore.css' type='text/css' rel='stylesheet' media='screen' />";
            styleSheet.Controls.Add(link);
        }

        private void LoadParams()
        {
            // The second argument to the "mid" parse is true while the "pageid" parse passes none;
            // both keep the -1 defaults when their value is missing.
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
        }

        private void LoadPanels()
        {
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);

            // Loads the side content panels for this page.
            LoadSideContent(false, false, true, true, 0);
        }

        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        /// <summary>
        /// LoadParams must run before LoadPanels, because the module settings are read by moduleId.
        /// The handlers are attached here so they are in place before postback events fire.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            LoadParams();
            LoadPanels();
            base.OnInit(e);
            this.Load += new EventHandler(Page_Load);
            grdPointDiscount.RowCommand += new GridViewCommandEventHandler(grdPointDiscount_RowCommand);
            grdPointDiscount.RowDataBound += new GridViewRowEventHandler(grdPointDiscount_RowDataBound);
            grdPointDiscount.PageIndexChanging += new GridViewPageEventHandler(grdPointDiscount_PageIndexChanging);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnDelete.Click += new EventHandler(btnDelete_Click);
            SuppressPageMenu();
        }




        /// <summary>
        /// Deletes the tier chosen by "g" without reading the form, then redirects.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            repository.PointDiscountDelete(itemGuid);
            Refresh();
        }

        private void Refresh()
        {
            // Leaves out "g", so after any save or delete the page reopens with an empty
            // selection.
            string redirectUrl = SiteRoot
               + "/eStore/AdminPointDiscount.aspx?pageid="
               + pageId
                + "&mid=" + moduleId;

            WebUtils.SetupRedirect(this, redirectUrl);
        }



        /// <summary>
        /// Refresh runs only after Save returns, so the redirect always follows a completed create
        /// or update.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // The button validates the form before this runs; invalid input is not saved.
            if (!Page.IsValid) { return; }
            Save();
            Refresh();

        }

        /// <summary>
        /// Whether the form creates or updates depends only on itemGuid.
        /// </summary>
        private void Save()
        {
            // save progress
            if (itemGuid == Guid.Empty) { Create(); }
            else { Update(); }
        }

        /// <summary>
        /// Reads the stored tier again and overwrites its four fields from the form; if the tier no
        /// longer exists, nothing is saved.
        /// </summary>
        private void Update()
        {
            ud_eStorePointDiscount pointDiscount = repository.PointDiscountGetOne(itemGuid);

            if (pointDiscount == null) { return; }

            double discountRate = 0;
            // TryParse leaves 0 on text it cannot parse, so an entry such as "abc" stores a rate
            // of 0; the return value is not checked.
            double.TryParse(txtDiscountRate.Text, out discountRate);

            pointDiscount.DiscountRate = discountRate;
            
            long pointMin = 0;
            // The same rule applies to both point bounds: text that does not parse as a long
            // becomes 0.
            long.TryParse(txtPointMin.Text, out pointMin);
            
            long pointMax = 0;
            long.TryParse(txtPointMax.Text, out pointMax);

            pointDiscount.PointMin = pointMin;
            pointDiscount.PointMax = pointMax;

            pointDiscount.Rank = txtRank.Text;
            
            repository.PointDiscountUpdate(pointDiscount);



        }

        /// <summary>
        /// Parses the form the same way as Update and passes the values to the repository; the new
        /// tier's guid is chosen by the repository call.
        /// </summary>
        private void Create()
        {
            double discountRate = 0;
            double.TryParse(txtDiscountRate.Text, out discountRate);

            
            long pointMin = 0;
            long.TryParse(txtPointMin.Text, out pointMin);
            
            long pointMax = 0;
            long.TryParse(txtPointMax.Text, out pointMax);

            repository.PointDiscountCreate(pointMin, pointMax, discountRate, txtRank.Text);

        }






        /// <summary>
        /// Rebinding is needed because the grid's data source is not kept across postbacks.
        /// </summary>
        private void grdPointDiscount_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            grdPointDiscount.PageIndex = e.NewPageIndex;
            BindGrid();
        }



        
    }



    /// <summary>
    /// Holds three menu settings, which are empty strings and false unless the hashtable
    /// constructor supplies them.
    /// </summary>
    public class eStoreMenuConfiguration
    {

        public eStoreMenuConfiguration()
        {
        }


        public eStoreMenuConfiguration(System.Collections.Hashtable settings)
        {
            LoadSettings(settings);
        }

        private bool treeViewSettings = false;
        private string eStoreLoaderSelectorSetting = string.Empty;
        private string customCssClassSetting = string.Empty;

        /// <summary>
        /// A null hashtable throws an ArgumentException; a missing key keeps the empty-string
        /// default.
        /// </summary>
        private void LoadSettings(System.Collections.Hashtable settings)
        {
            if (settings == null)
            {
                throw new ArgumentException("must pass in a hashtable of settings");
            }

            if (settings.Contains("eStoreLoaderSelectorSetting"))
            {
                eStoreLoaderSelectorSetting = settings["eStoreLoaderSelectorSetting"].ToString();

            }

            if (settings.Contains("CustomCssClassSetting"))
            {
                customCssClassSetting = settings["CustomCssClassSetting"].ToString();

            }

            // Unlike the other two settings, this value is read from the request query string and
            // not from the hashtable, and it stays false when that parameter is absent.
            treeViewSettings = WebUtils.ParseBoolFromQueryString("TreeViewSettings", treeViewSettings);

        }

        public string EStoreLoaderSelectorSetting
        {
            get { return eStoreLoaderSelectorSetting; }
        }

        public string CustomCssClassSetting
        {
            get { return customCssClassSetting; }
        }

        public bool TreeViewSettings
        {
            get { return treeViewSettings; }
        }

        
    }
}

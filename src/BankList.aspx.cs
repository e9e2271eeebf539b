/*
 * Shows the bank list as an editable grid for administrators: rows come from
 * repository.GetAllBankList, and inserts, updates and deletes go through the repository before the
 * grid is rebound. New rows are entered in footer text boxes that btnAddNew makes visible. OnInit
 * reads the query values and panel settings, then Page_Load runs LoadSettings and the admin check
 * before binding the grid on the first request.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.Controls;
using mojoPortal.Web.UI;
using eStore.Helpers;
using eStore.Business;
using Resources;

namespace eStore.UI
{
    public class BankList : mojoBasePage
    {
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlStoreManager;
        protected ModuleTitleControlCustom moduleTitle;
        protected mojoPanel MojoPanel1;
        protected Button btnAddNew;
        protected GridView gvbanklist;
        protected CornerRounderBottom cbottom1;

        private Store store;
        private CommerceConfiguration commerceConfig;
        private SiteUser siteUser;
        private Cart cart;
        private bool canCheckoutWithoutAuthentication;

        protected int pageId = -1;
        protected int moduleId = -1;
        protected Guid product = new Guid("F3B0B6BC-CEE0-4B01-8B65-0DB5F8241737");
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;
        eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();

            // Only an administrator or content administrator on the server admin site gets
            // through; LoadSettings has already run before this check.
            if ((!WebUser.IsAdminOrContentAdmin) || (!siteSettings.IsServerAdminSite))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            PopulateLabels();
            PopulateControls();
        }
        private void PopulateControls()
        {
            // The grid is bound on the first request only; later requests rely on view state and
            // on the handlers below, each of which rebinds.
            if (!Page.IsPostBack)
                BindGridData();
        }
        /// <summary>
        /// Formats a max-per-order value for display: null gives an empty string, -1 (compared as
        /// text) gives the Unlimited resource text, and any other value gives its ToString, so 5
        /// gives "5".
        /// </summary>
        protected string FormatMaxPerOrder(object maxPerOrder)
        {
            if (maxPerOrder == null) return string.Empty;

            return maxPerOrder.ToString() == "-1"  
                ? eStoreResources.Unlimited  
                : maxPerOrder.ToString();
        }
        private void PopulateLabels()
        {
            Title = SiteUtils.FormatPageTitle(siteSettings,
                CurrentPage.PageName + " - " + eStoreResources.ThanhToan);
        }

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
            product = WebUtils.ParseGuidFromQueryString("Product", product);
        }

        private void LoadSettings()
        {
            commerceConfig = SiteUtils.GetCommerceConfig();

            // siteUser stays null for anonymous requests, and store stays null unless this page
            // holds the module.
            if (Request.IsAuthenticated)
            {
                siteUser = SiteUtils.GetCurrentSiteUser();
            }

            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }
        }

        protected override void OnPreInit(EventArgs e)
        {
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            // Query values and panel settings are read before base.OnInit; only Load and btnAddNew
            // are subscribed here.
            LoadParams();
            LoadPanels(); //makes sure the correct settings get applied to the panels, wrappers, titles, etc.

            base.OnInit(e);
            Load += new EventHandler(this.Page_Load);
            btnAddNew.Click += new EventHandler(btnAddNew_Click);

            SuppressPageMenu();
            SuppressGoogleAds();
        }

        void btnAddNew_Click(object sender, EventArgs e)
        {
            // The footer holds the insert text boxes, and rebinding makes it render.
            gvbanklist.ShowFooter = true;

            BindGridData();
        }

        private void LoadPanels()
        {
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);

            LoadSideContent(config.ShowLeftPanelSetting,
                config.ShowRightPanelSetting,
                config.ShowTopPanelSetting,
                config.ShowBottomPanelSetting,
                config.ShowCenterPanelSetting);
        }

        #region GridView Control

        public void BindGridData()
        {
            gvbanklist.DataSource = repository.GetAllBankList();
            gvbanklist.DataBind();
        }
        protected void gvbanklist_RowEditing(object sender, GridViewEditEventArgs e)
        {
            gvbanklist.EditIndex = e.NewEditIndex;
            BindGridData();
        }
        protected void gvbanklist_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            // The row id comes from the lblID label in that row; Convert.ToInt32 throws when its
            // text is not a whole number.
            var lblID = gvbanklist.Rows[e.RowIndex].FindControl("lblID") as Label;
            repository.DeleteBankList(Convert.ToInt32(lblID.Text));
            BindGridData();
        }
        protected void gvbanklist_RowCancelling(object sender, GridViewCancelEditEventArgs e)
        {
            // An EditIndex of -1 takes the grid out of edit mode.
            gvbanklist.EditIndex = -1;
            BindGridData();
        }
        protected void gvbanklist_RowCommand(object sender, GridViewCommandEventArgs e)
        {
            // The Insert button's NamingContainer is the row it sits in, so FindControl finds the
            // text boxes of that same row.
            if (e.CommandName.Equals("Insert"))
            {
                //Find TextBoxes in FooterView (or in the empty-data row, as the grid shows no footer when empty)
                var numberTb = ((Control)e.CommandSource).NamingContainer.FindControl("txtAccountNumberFooter") as TextBox;
                var bankTb = ((Control)e.CommandSource).NamingContainer.FindControl("txtBankFooter") as TextBox;
                //Call Method to Insert into DB

                repository.InsertBankList(numberTb.Text, bankTb.Text);

                //Set GridView to normal (Visibility of Footer)
                gvbanklist.ShowFooter = false;
                //Rebind so the changes will take effect
                BindGridData();
            }

        }

        /// <summary>
        /// The update uses the id shown in lblID, and EditIndex is reset before the rebind so the
        /// row renders read-only again.
        /// </summary>
        protected void gvbanklist_RowUpdating(object sender, GridViewUpdateEventArgs e)
        {
            //Find the ID of the bank we want to update
            string ID = gvbanklist.DataKeys[e.RowIndex].Value.ToString();
            var lblID = gvbanklist.Rows[e.RowIndex].FindControl("lblID") as Label;
            //textboxes are what we need to update
            var numberTb = gvbanklist.Rows[e.RowIndex].FindControl("txtAccountNumber") as TextBox;
            var bankTb = gvbanklist.Rows[e.RowIndex].FindControl("txtBank") as TextBox;

            //gridview back to normal
            gvbanklist.EditIndex = -1;

            //call to update into DB
            repository.UpdateBankList(numberTb.Text, bankTb.Text, Convert.ToInt32(lblID.Text));
            //Databind so it will refresh
            BindGridData();

        }

        #endregion
    }
}

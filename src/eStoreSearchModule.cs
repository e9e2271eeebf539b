/*
 * Renders a product search form and turns a submit into a redirect to the store's
 * SearchResult.aspx, with the keyword, category and price range in the query string. Each load
 * re-reads module settings and the query key, sct, sp and ep values. On the first request the
 * lists are bound and the form is refilled from those values when the hosting URL carries them.
 * The page and module ids in the redirect come from a dash-separated selector setting. Changing
 * the module dropdown rebinds its category list.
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
using ud_Utilities;
using System.Collections.Generic;
using mojoPortal.Web.Framework;

namespace eStore.UI
{
    public class eStoreSearchModule : SiteModuleControl
    {
        protected ModulePanel pnlContainer;
        protected mojoPanel mp1;
        protected CornerRounderTop ctop1;
        protected Panel pnlWrapper;
        protected mojoPanel MojoPanel1;
        protected Panel pnlSearchPlace;
        protected UpdatePanel updatePanel;
        protected Panel pnlSearchBrimeTo;
        protected SiteLabel lblKeySearch;
        protected WatermarkTextBox txtKeySearch;
        protected SiteLabel lblProductCategories;
        protected DropDownList ddlProductCategories;
        protected SiteLabel lblProductCost;
        protected DropDownList ddlProductCost;
        protected Panel pnlMoreSearch;
        protected Panel pnlModules;
        protected SiteLabel siteLabel1;
        protected DropDownList ddlModules;
        protected SiteLabel siteLabel2;
        protected DropDownList ddlCategories;
        protected SiteLabel siteLabel3;
        protected DropDownList ddlSearchType;
        protected Panel pnlProperties;
        protected mojoButton btnSearch;
        protected CornerRounderBottom cbottom1;
        protected ModuleTitleControlCustom TitleControl;

        #region Member 
        protected System.Globalization.CultureInfo currencyCulture = System.Globalization.CultureInfo.CurrentCulture;
        protected eStoreConfiguration config = new eStoreConfiguration();
        private int loadedStoreModuleId = -1;
        private int loadedStorePageId = -1;
        private int loadModuleId = -1;
        private int categoryID =-1;
        /// <summary>
        /// Both are parsed as ints from sp and ep. Both stay 0 when the query string lacks them,
        /// and 0 matches no case in PopulateControls, so the cost dropdown keeps its first item.
        /// </summary>
        private int startPrice;
        private int endPrice;
        
        #endregion

        #region Properties
        private string searchKeyword = string.Empty;
        private int searchCategory = -1;
        
        protected global::eStore.Business.Store store;
        #endregion

        #region OnInit

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            this.Load += new System.EventHandler(this.Page_Load);            
            ddlModules.SelectedIndexChanged += new EventHandler(ddlModules_SelectedIndexChanged);

            btnSearch.Click += new EventHandler(btnSearch_Click);
        }

        #endregion


        #region Event Handlers
        #region Search Buttons

        void btnSearch_Click(object sender, EventArgs e)
        {
            string keyWord = string.Empty;
            if (txtKeySearch.Watermark != Resources.eStoreResources.InputSearchKey || txtKeySearch.Text != Resources.eStoreResources.InputSearchKey)
            { keyWord = txtKeySearch.Text; }

            decimal start = 0;
            decimal end = 0;

            // Maps the cost option to a price range. "0" sends -1 for both ends; "2", for example,
            // sends sp=100000&ep=500000. A value with no case sends 0 and 0.
            switch (ddlProductCost.SelectedValue)
            {
                case "0":
                    start = -1;
                    end = -1;
                    break;
                case "1":
                    start = 1000;
                    end = 100000;
                    break;
                case "2":
                    start = 100000;
                    end = 500000;
                    break;
                case "3":
                    start = 500000;
                    end = 1000000;
                    break;
                case "4":
                    start = 1000000;
                    end = 5000000;
                    break;
                case "5":
                    start = 5000000;
                    end = 10000000;
                    break; ;
                case "6":
                    start = 10000000;
                    end = 20000000;
                    break;
                case "7":
                    start = 20000000;
                    end = 650000000;
                    break;
            }

            // The target page and module ids come from the selector setting, and only the keyword
            // is URL-encoded. With keyword "tv", category 4 and option "1", the query ends
            // key=tv&sct=4&sp=1000&ep=100000.
            WebUtils.SetupRedirect(this, SiteRoot + "/eStoreLoader/SearchResult.aspx?pageid="+loadedStorePageId+"&mid="+loadedStoreModuleId+"&key=" + HttpUtility.UrlEncode(keyWord) + "&sct="+ddlProductCategories.SelectedValue+"&sp=" + start + "&ep=" + end);
        }

        private void ddlModules_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindCategories();         
        }
        #endregion

        /// <summary>
        /// View state is forced on so the bound dropdowns keep their items on postbacks. They are
        /// filled only on the first request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            Page.EnableViewState = true;
            this.LoadSettings();
            this.PopulateLabels();
            if (!Page.IsPostBack)
            {
                this.PopulateControls();
            }                         
        }
        #endregion

        #region Private Methods

        private void PopulateControls()
        {
            this.BindModules();
            this.BindSearchType();
            this.BindProductCategories();
            if (!string.IsNullOrEmpty(searchKeyword)) txtKeySearch.Text = searchKeyword;
            // The int's string is never empty, so this always runs; a category id from the query
            // string that is not in the list selects nothing, so the first item stays shown.
            if (!string.IsNullOrEmpty(searchCategory.ToString())) ddlProductCategories.SelectedValue = searchCategory.ToString();
            // Selects the cost option from ep alone, reversing the map in btnSearch_Click.
            // ep=500000 selects "2" and ep=-1 selects "0"; sp is not checked.
            switch (endPrice)
            {
                case -1:    
                    ddlProductCost.SelectedValue = "0";
                    break;
                case 100000:
                    ddlProductCost.SelectedValue = "1";
                    break;
                case 500000:
                    ddlProductCost.SelectedValue = "2";
                    break;
                case 1000000:
                    ddlProductCost.SelectedValue = "3";
                    break;
                case 5000000:
                    ddlProductCost.SelectedValue = "4";
                    break;
                case 10000000:
                    ddlProductCost.SelectedValue = "5";
                    break;
                case 20000000:
                    ddlProductCost.SelectedValue = "6";
                    break;
                case 650000000:
                    ddlProductCost.SelectedValue= "7";
                    break;
            }
        }

        private void PopulateLabels()
        {
            btnSearch.Text = Resources.eStoreResources.ButtonSearch;
            if (!config.ShowLabel)
            {
                lblKeySearch.Visible = false;
                lblProductCategories.Visible = false;
                lblProductCost.Visible = false;                
            }
            // Each panel's visibility follows its own configuration switch, and the labels are
            // hidden together when ShowLabel is off.
            pnlSearchBrimeTo.Visible = config.ShowPanelComputerWorld;
            pnlMoreSearch.Visible = config.ShowPanelMore;
        }

        private void BindSearchType()
        {
            ddlSearchType.Items.Add(new ListItem(Resources.eStoreResources.SearchAll, "0"));
            ddlSearchType.Items.Add(new ListItem(Resources.eStoreResources.SearchTitle, "1"));
            ddlSearchType.Items.Add(new ListItem(Resources.eStoreResources.SearchContent, "2"));
        }

        private void BindCategories()
        {
            eStoreDB db = new eStoreDB();
            // The "-1" all-modules item parses too, so categories are then requested for module id
            // -1.
            int moduleId = int.Parse(ddlModules.SelectedValue);
            List<ud_eStoreCategory> cats = db.GeteStoreCategoriesByModuleID(moduleId);
            ddlCategories.DataSource = cats;
            ddlCategories.DataTextField = "Name";
            ddlCategories.DataValueField = "CategoryID";
            ddlCategories.DataBind();            
            // The all item goes in after DataBind so that binding does not clear it, and it sits
            // first with value "-1".
            ddlCategories.Items.Insert(0, new ListItem(Resources.eStoreResources.SearchAll, "-1"));
        }

        private void BindProductCategories()
        {
            eStoreDB db = new eStoreDB();
            ddlProductCategories.DataSource = db.GetAlleStoreCategory();
            ddlProductCategories.DataTextField = "Name";
            ddlProductCategories.DataValueField = "CategoryID";
            ddlProductCategories.DataBind();
            ddlProductCategories.Items.Insert(0, new ListItem(Resources.eStoreResources.SearchAll, "-1"));
        }

        private void BindModules()
        {
            DBUtilities util = new DBUtilities();
            // Lists the current site's modules that match the fixed module GUID.
            ddlModules.DataSource = util.GetModuleByModuleGuid(new Guid("699c9a81-3238-4b6b-840a-771efd8d3b63"), siteSettings.SiteId);
            ddlModules.DataTextField = "ModuleTitle";
            ddlModules.DataValueField = "ModuleID";
            ddlModules.DataBind();
            ddlModules.Items.Insert(0, new ListItem(Resources.eStoreResources.SearchAll, "-1"));
            // When a module id is set, the list is locked to that module and hidden. The category
            // list below then follows that module.
            if( loadModuleId > -1)
            {
                ddlModules.ClearSelection();
                ddlModules.SelectedValue = loadModuleId.ToString();
                pnlModules.Visible = false;
            }
            // Categories follow the module selection made just above, which is the "-1" all item
            // unless a module id was preset.
            BindCategories();
        }

        private void LoadSettings()
        {
            config = new eStoreConfiguration(Settings);
            siteSettings = CacheHelper.GetCurrentSiteSettings();
            // CssClass is kept in view state, so appending on every postback would repeat the
            // class. The space keeps it apart from the existing classes.
            if (!Page.IsPostBack) { pnlContainer.CssClass += " " + config.CustomCssClassSetting; }
            // Each value keeps its current default when its query key is missing.
            searchKeyword = WebUtils.ParseStringFromQueryString("key", searchKeyword);
            searchCategory = WebUtils.ParseInt32FromQueryString("sct", searchCategory);
            startPrice = WebUtils.ParseInt32FromQueryString("sp", startPrice);            
            endPrice = WebUtils.ParseInt32FromQueryString("ep", endPrice);
            categoryID = WebUtils.ParseInt32FromQueryString("catid", categoryID);

            string setting = config.EStoreLoaderSelectorSetting;
            if (!setting.Equals(string.Empty))
            {
                int.TryParse(setting.Remove(setting.IndexOf("-")), out loadedStoreModuleId);
                int.TryParse(setting.Remove(0, setting.IndexOf("-") + 1), out loadedStorePageId);
            }

            // The store is built even when the selector is empty, and then uses module id -1.
            store = new global::eStore.Business.Store(siteSettings.SiteGuid, loadedStoreModuleId);
        }
        #endregion
    }
}

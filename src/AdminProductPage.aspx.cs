/*
 * Runs the store's product administration page: it checks that the user may edit the module, then
 * fills a Telerik RadGrid with the store's products and turns grid commands into redirects or flag
 * changes. OnInit reads pageid and mid from the query string and loads the module settings before
 * Load runs, so every later step sees the parsed ids. Page_Load then loads the store, checks
 * access, and fills the labels, breadcrumbs and grid. The grid gets its rows through
 * NeedDataSource. Each command that changes a product saves it and calls Rebind, so the grid
 * reloads from the repository.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using Resources;

namespace eStore.UI
{
    public partial class AdminProductPage : mojoBasePage
    {
        private const int pageSize = 15;
        /// <summary>
        /// Both ids stay -1 until LoadParams reads them in OnInit, and every query string and link
        /// built here uses them.
        /// </summary>
        private int pageId = -1;
        private int moduleId = -1;
        /// <summary>
        /// Replaced in LoadPanels by a configuration built from the module's settings.
        /// </summary>
        private eStoreConfiguration config = new eStoreConfiguration();
        private readonly eStoreDB repository = new eStoreDB();
        private string pageNumberParam;
        protected string DeleteLinkImage = string.Empty;
        protected string EditContentImage = string.Empty;
        /// <summary>
        /// Joined directly in front of icon file names, as in iconSetPath + "pencil.png", so the
        /// setting has to end with a path separator for the icon URLs to resolve.
        /// </summary>
        private readonly string iconSetPath = ConfigurationManager.AppSettings["IconSetPath"];

        /// <summary>
        /// Stays null when the current page does not contain the module, and PopulateControls and
        /// BindGrid then do nothing.
        /// </summary>
        private Store store;
        private SiteUser siteUser = null;

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();

            // The access check runs after LoadSettings but before any label or control is filled,
            // and the method returns after the redirect call so nothing else is populated.
            if (!UserCanEditModule(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            PopulateLabels();
            PopulateControls();

        }

        private void PopulateControls()
        {
            if (store == null) { return; }

            // On postbacks the grid is not bound here; it gets its data through NeedDataSource
            // instead.
            if (!Page.IsPostBack)
            {
                BindGrid();
            }

            if (Master != null)
            {
                Control breadcrumbControl = Master.FindControl("Breadcrumbs");
                if (breadcrumbControl != null)
                {
                    BreadcrumbsControl bc = (BreadcrumbsControl)breadcrumbControl;
                    bc.ForceShowBreadcrumbs = true;
                    // Adds a link back to the dashboard for the same pageid and mid, followed by
                    // an unlinked crumb for this page.
                    bc.AddedCrumbs = "<a href='" + SiteRoot + "/eStore/AdminDashboard.aspx?pageid=" + pageId.ToString() + "&mid=" + this.moduleId.ToString() + "' class='selectedcrumb'>" + eStoreResources.StoreManagerHeading + "</a> > <a class='unselectedcrumb'>" + eStoreResources.ProductAdministrationLink + "</a>";
                }
            }
        }

        /// <summary>
        /// Only sets DataSource and leaves the binding to the grid, which lets NeedDataSource call
        /// this same method whenever the grid needs rows again.
        /// </summary>
        private void BindGrid()
        {
            if (store == null) { return; }

            int totalRows;
            List<ud_eStoreProduct> pageOfProducts = repository.GeteStoreProductByModuleID(store.Guid, out totalRows);
            RadGrid1.DataSource = pageOfProducts;
        }

        protected string BuildProductQueryString(string productID)
        {
            // Example: pageId 5, moduleId 12 and productID "abc" give
            // "?pageid=5&mid=12&product=abc". An empty productID leaves "&product=" with no value,
            // which is what the insert command passes.
            string returnValue = "?pageid=" + pageId.ToString(CultureInfo.InvariantCulture) +
                "&mid=" + moduleId.ToString(CultureInfo.InvariantCulture) +
                "&product=" + productID;
            return returnValue;
        }

        /// <summary>
        /// Looks up one category per call, so each grid row that shows a category makes its own
        /// repository query. The value has to be a boxed int, because the cast does not convert
        /// other numeric types. A null value or an unknown id yields an empty string.
        /// </summary>
        public string GetCategoryName(Object categoryID)
        {
            if (categoryID == null) return string.Empty;
            int id = (int)categoryID;
            ud_eStoreCategory category = repository.GeteStoreCategoryByCatID(id);
            return category == null ? string.Empty : category.Name;
        }

        /// <summary>
        /// Returns an img tag rather than text, so the result is meant for unencoded output. True
        /// picks button-check.png, false picks button-cross.png, and null gives an empty string.
        /// </summary>
        public string FormatBoolValue(object boolvalue)
        {
            if (boolvalue == null) return string.Empty;
            bool value = Convert.ToBoolean(boolvalue);
            if (value)
            {
                return "<img src='" + ImageSiteRoot + "/" + iconSetPath + "button-check.png' alt='' width='16' />";
            }
            else
            {
                return "<img src='" + ImageSiteRoot + "/" + iconSetPath + "button-cross.png' alt='' width='16' />";
            }
        }

        void RadGrid1_ItemCommand(object sender, Telerik.Web.UI.GridCommandEventArgs e)
        {
            if (e.Item == null) return;

            string siteRoot = SiteRoot;
            // The insert button sits on the command item, not on a data row, so it is handled
            // before the row checks and opens the edit page with an empty product value.
            if ((e.Item.ItemType == Telerik.Web.UI.GridItemType.CommandItem)&&(e.CommandName == "InitInsert"))
            {
                string newUrl = siteRoot + "/eStore/AdminProductEdit.aspx" + BuildProductQueryString(string.Empty);
                WebUtils.SetupRedirect(this, newUrl);
                return;
            }
            // Header, footer and other non-data items carry no data key, so only Item and
            // AlternatingItem go further.
            if((e.Item.ItemType != Telerik.Web.UI.GridItemType.Item)&&(e.Item.ItemType != Telerik.Web.UI.GridItemType.AlternatingItem)) return;

            Telerik.Web.UI.GridDataItem item = (Telerik.Web.UI.GridDataItem)e.Item;
            // Requires Guid among the grid's data keys, and a value that is not a valid GUID makes
            // the constructor throw.
            Guid productID = new Guid(item.GetDataKeyValue("Guid").ToString());

            switch (e.CommandName)
            {
                case "Edit":
                    if (productID != Guid.Empty)
                    {
                        // Cancelling stops the grid from entering its own inline edit mode, since
                        // editing happens on the separate edit page.
                        e.Canceled = true;
                        e.Item.Selected = true;
                        string newUrl = siteRoot + "/eStore/AdminProductEdit.aspx" + BuildProductQueryString(productID.ToString());
                        WebUtils.SetupRedirect(this, newUrl);
                        return;
                    }
                    break;

                case "Delete":
                    if (productID != Guid.Empty)
                    {
                        ud_eStoreProduct p = repository.ProductGetOne(productID);
                        if (p == null) return;
                        // The flag is flipped rather than set, so the same command deletes an
                        // active product and restores a deleted one.
                        p.IsDeleted = !p.IsDeleted;
                        repository.Save(p);
                        RadGrid1.Rebind();
                    }
                    break;

                case "RestoreItem":
                    if (productID != Guid.Empty)
                    {
                        // Does the same flip through the Product business class instead of the
                        // repository entity.
                        Product p = new Product(productID);
                        p.IsDeleted = !p.IsDeleted;
                        p.Save();
                        RadGrid1.Rebind();
                    }
                    break;

                case "ToggleVisible":
                    // Both toggle commands take the product id from the command argument rather
                    // than the data key, so the column markup has to supply a GUID there.
                    Guid productGuid = new Guid(e.CommandArgument.ToString());
                    if (productGuid != Guid.Empty)
                    {
                        Product p = new Product(productGuid);
                        p.IsVisible = !p.IsVisible;
                        p.Save();
                        RadGrid1.Rebind();
                    }
                    break;

                case "ToggleSpecial":
                    Guid productGuid2 = new Guid(e.CommandArgument.ToString());
                    if (productGuid2 != Guid.Empty)
                    {
                        Product p2 = new Product(productGuid2);
                        p2.IsSpecial = !p2.IsSpecial;
                        p2.Save();
                        RadGrid1.Rebind();
                    }
                    break;

                default:
                    break;

            }

        }

        private void PopulateLabels()
        {
            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.ProductAdministrationLink);
            ltrTitle.Text = eStoreResources.ProductAdministrationLink;
            EditContentImage = ImageSiteRoot + "/" + iconSetPath + "pencil.png";
            DeleteLinkImage = ImageSiteRoot + "/" + iconSetPath + "bin.png";
        }

        private void LoadSettings()
        {
            // The store is loaded only when the current page holds the module named by mid, so a
            // mismatched mid leaves store null.
            if (CurrentPage.ContainsModule(moduleId))
            {
                store = StoreHelper.GetStore();
            }

            pageNumberParam = "pagenumber" + moduleId.ToString(CultureInfo.InvariantCulture);
            WebUtils.ParseInt32FromQueryString(pageNumberParam, 1);
            
            if (siteUser == null) siteUser = SiteUtils.GetCurrentSiteUser();
        } 

        private void LoadParams()
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", true, moduleId);
        }

        private void LoadPanels()
        {
            // Uses moduleId, so LoadParams has to run first.
            Hashtable moduleSettings = ModuleSettings.GetModuleSettings(moduleId);
            config = new eStoreConfiguration(moduleSettings);

            LoadSideContent(false, false, true, true, 0);

        }

        protected override void OnPreInit(EventArgs e)
        {
            // Set before calling the base method so the flag is already in place when the base
            // PreInit logic runs.
            AllowSkinOverride = true;
            base.OnPreInit(e);
        }

        protected override void OnInit(EventArgs e)
        {
            LoadParams();
            LoadPanels();
            ((RadCustomCategoryFilter)RadGrid1.MasterTableView.Columns[2]).ModuleID = moduleId;
            base.OnInit(e);
            // Handlers are attached after LoadParams and LoadPanels, so Page_Load and the grid
            // events always see the parsed ids.
            this.Load += new System.EventHandler(this.Page_Load);
            RadGrid1.ItemCommand += new Telerik.Web.UI.GridCommandEventHandler(RadGrid1_ItemCommand);
            RadGrid1.NeedDataSource += new Telerik.Web.UI.GridNeedDataSourceEventHandler(RadGrid1_NeedDataSource);
            
        }

        /// <summary>
        /// RadGrid raises this whenever it needs data, including after each Rebind in the command
        /// handler.
        /// </summary>
        void RadGrid1_NeedDataSource(object sender, Telerik.Web.UI.GridNeedDataSourceEventArgs e)
        {
            BindGrid();
        }

    }
}

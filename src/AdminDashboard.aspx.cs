/*
 * Builds the store manager's admin menu for one store module. Page_Load reads pageid and mid from
 * the query string and turns away users who cannot edit that module. It then loads the module's
 * settings into an eStoreConfiguration whose flags decide which links show. SetLink gives each
 * link an address based on the site root and sets its visibility, so each link sits next to the
 * setting it depends on.
 */
using System;
using System.Web.UI.WebControls;
using mojoPortal.Business;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using Resources;

namespace eStore.UI
{
    /// <summary>
    /// The store manager's hub: links to the admin pages of the store module "mid", each shown as the
    /// module's dashboard settings say (store: categories; products; discounts: point tiers and reset
    /// points; order history; browse cart: bank accounts; reports: sales).
    /// </summary>
    public partial class AdminDashboardPage : mojoBasePage
    {
        /// <summary>
        /// Stays -1 when the query string has no pageid, and that -1 is then written into the
        /// links.
        /// </summary>
        private int pageId = -1;
        private int moduleId = -1;

        protected override void OnInit(EventArgs e)
        {
            // Called before base.OnInit, so the side panels are chosen before the base page sets
            // itself up.
            LoadSideContent(false, false, true, true);
            base.OnInit(e);
            Load += Page_Load;
        }

        private void Page_Load(object sender, EventArgs e)
        {
            pageId = WebUtils.ParseInt32FromQueryString("pageid", pageId);
            moduleId = WebUtils.ParseInt32FromQueryString("mid", moduleId);
            // This check runs before any settings load, so a user without edit rights gets no link
            // addresses at all.
            if (!UserCanEditModule(moduleId))
            {
                SiteUtils.RedirectToAccessDeniedPage();
                return;
            }

            eStoreConfiguration config = new eStoreConfiguration(ModuleSettings.GetModuleSettings(moduleId));
            // ToInvariantString writes the ids as plain digits whatever the culture: pageId 12 and
            // moduleId 34 give "?pageid=12&mid=34".
            string query = "?pageid=" + pageId.ToInvariantString() + "&mid=" + moduleId.ToInvariantString();
            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.StoreManagerHeading);
            ltrTitle.Text = eStoreResources.StoreManagerHeading;
            SetLink(lnkCategories, "/eStore/AdminCategoryEdit.aspx" + query, config.ShowStoreSetting);
            SetLink(lnkProducts, "/eStore/AdminProduct.aspx" + query, config.ShowProductAdminSetting);
            SetLink(lnkPointDiscount, "/eStore/AdminPointDiscount.aspx" + query, config.ShowDiscountAdminSetting);
            // The reset-point and sales links are built without the query string. The reset-point
            // link uses the same discount flag as the point-discount link.
            SetLink(lnkResetPoint, "/eStore/AdminResetPoint.aspx", config.ShowDiscountAdminSetting);
            SetLink(lnkOrderHistory, "/eStore/AdminOrderHistory.aspx" + query, config.ShowOrderHistorySetting);
            SetLink(lnkBankList, "/estore/banklist.aspx" + query, config.ShowBrowseCartSetting);
            SetLink(lnkSales, "/eStore/AdminSalesSummary.aspx", config.ShowReportsSetting);
        }

        private void SetLink(HyperLink link, string url, bool visible)
        {
            // url must start with a slash, since it is appended straight to SiteRoot.
            link.NavigateUrl = SiteRoot + url;
            link.Visible = visible;
        }
    }
}

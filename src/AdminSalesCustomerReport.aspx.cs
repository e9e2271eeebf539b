/*
 * Shows a grid of sales grouped by user for the current site. Administrators, site editors and
 * members of the site's commerce report view roles may see it. Anyone else is redirected to the
 * access denied page before any data is read.
 */
using System;
using System.Data;
using System.Globalization;
using mojoPortal.Business;
using mojoPortal.Business.WebHelpers;
using mojoPortal.Web;
using mojoPortal.Web.Framework;
using mojoPortal.Web.UI;
using Resources;

namespace eStore.UI
{
    /// <summary>Every customer's sales from the site's commerce report, highest first.</summary>
    public class SalesCustomerReportPage : mojoBasePage
    {
        protected mojoGridView grdCustomers;
        protected CultureInfo currencyCulture = CultureInfo.CurrentCulture;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            Load += Page_Load;
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Passing any one of the three tests is enough to let the user in.
            if (!WebUser.IsAdmin && !SiteUtils.UserIsSiteEditor() && !WebUser.IsInRoles(siteSettings.CommerceReportViewRoles))
            {
                WebUtils.SetupRedirect(this, SiteRoot + "/AccessDenied.aspx");
                return;
            }

            Title = SiteUtils.FormatPageTitle(siteSettings, eStoreResources.CommerceReportCustomerReportHeading);
            // DataBind reads the rows while the reader is open, and the using block then closes
            // it, so binding has to stay inside the block.
            using (IDataReader reader = CommerceReport.GetSalesGroupedByUser(siteSettings.SiteGuid))
            {
                grdCustomers.DataSource = reader;
                grdCustomers.DataBind();
            }
        }
    }
}

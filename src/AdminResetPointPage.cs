/*
 * Lets an administrator reset points for everything at once: the button handler calls
 * eStoreDB.PointResetAll and then sends the browser back to the current URL. The load handler runs
 * LoadSettings and PopulateLabel on every request and PopulateControl only on the first request,
 * and all three are empty here.
 */
using System;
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
using mojoPortal.Web.UI;

using eStore.Business;
using eStore.UI;
using mojoPortal.Net;
using System.Data.Linq;

namespace eStore.UI
{
    public partial class AdminResetPointPage : mojoBasePage
    {
        #region OnInit

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Handlers are attached after base.OnInit, so Load fires after the designer controls
            // exist.
            this.Load += new EventHandler(AdminResetPointPage_Load);
            btnResetPoint.Click += new EventHandler(btnResetPoint_Click);
        }


        #endregion

        private void btnResetPoint_Click(object sender, EventArgs e)
        {
            // One call resets all records; nothing on the page limits it to a store or user.
            new eStoreDB().PointResetAll();
            // Redirecting to Request.RawUrl reloads the same page, query string included.
            WebUtils.SetupRedirect(this, Request.RawUrl);
        }

        private void AdminResetPointPage_Load(object sender, EventArgs e)
        {
            LoadSettings();
            PopulateLabel();
            

            if (!Page.IsPostBack)
            {
                PopulateControl();
            }

        }

        private void PopulateControl()
        {
            
        }

        private void PopulateLabel()
        {

        }

        private void LoadSettings()
        {
            
        }
    }
}

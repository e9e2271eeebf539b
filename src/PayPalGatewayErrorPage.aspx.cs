/*
 * Shows a fixed error text from the store's resources after a failed return from the PayPal
 * gateway. OnInit hooks Page_Load to the Load event, and Page_Load fills the label on every
 * request; the settings and controls steps are empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using mojoPortal;
using mojoPortal.Web.Controls;
using mojoPortal.Web;
using Resources;
using eStore.Business;

namespace eStore.UI
{
    public class PayPalGatewayErrorPage : mojoBasePage
    {
        protected CornerRounderTop ctop1;
        protected Panel pnl1;
        protected Label lblError;
        protected CornerRounderBottom cbottom1;

        protected void Page_Load(object sender, EventArgs e)
        {
            LoadSettings();
            this.PopulateLabels();
            this.PopulateControls();
        }

        private void PopulateControls()
        {
        }

        private void PopulateLabels()
        {
            this.lblError.Text = eStoreResources.PayPalReturnErrorMessage;
        }

        private void LoadSettings()
        {   
        }

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // The error label is set only inside Page_Load, and this handler is what makes
            // Page_Load run on Load.
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}

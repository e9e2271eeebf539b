namespace eStore.UI
{
    public partial class Thankyou
    {
        protected mojoPortal.Web.UI.mojoPanel mp1;
        protected mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected System.Web.UI.WebControls.Panel pnlStoreManager;
        protected mojoPortal.Web.UI.ModuleTitleControlCustom moduleTitle;
        protected mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected System.Web.UI.WebControls.Literal litThankYou;
        protected mojoPortal.Web.UI.mojoButton btnContinue;
        protected mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}

namespace eStore.UI
{
    public partial class AdminResetPointPage
    {
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlPointDiscount;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::System.Web.UI.WebControls.Button btnResetPoint;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}

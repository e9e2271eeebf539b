namespace eStore.UI
{
    public partial class ProductRequireListPage
    {
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnl1;
        protected global::mojoPortal.Web.UI.ModuleTitleControlCustom TitleControl;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::System.Web.UI.WebControls.Panel pnlStore;
        protected global::mojoPortal.Web.Controls.CornerRounderTop CornerRounderTop1;
        protected global::System.Web.UI.WebControls.Panel pnlProductList;
        protected global::System.Web.UI.WebControls.PlaceHolder placeHolder;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom CornerRounderBottom1;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}

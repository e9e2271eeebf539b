namespace eStore.UI
{
    public partial class eStoreMenuModule
    {
        protected global::mojoPortal.Web.UI.ModulePanel pnlContainer;
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlWrapper;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::System.Web.UI.WebControls.Literal ltrMenu;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
        protected global::mojoPortal.Web.UI.ModuleTitleControlCustom TitleControl;
    }
}

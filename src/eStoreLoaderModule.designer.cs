namespace eStore.UI
{
    public partial class eStoreLoaderModule
    {
        protected global::mojoPortal.Web.UI.ModulePanel pnlContainer;
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlWrapper;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop CornerRounderTop1;
        protected global::System.Web.UI.WebControls.Panel pnlStore;
        protected global::System.Web.UI.WebControls.PlaceHolder placeHolder;
        protected global::System.Web.UI.WebControls.Panel pnlStoreClosed;
        protected global::System.Web.UI.WebControls.Literal litStoredClosed;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom CornerRounderBottom1;
        protected global::System.Web.UI.WebControls.Panel pnlMoreLink;
        protected global::System.Web.UI.WebControls.HyperLink hplViewAllLink;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
        protected global::mojoPortal.Web.UI.ModuleTitleControlCustom TitleControl;
    }
}

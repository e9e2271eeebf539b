namespace eStore.UI
{
    public partial class AdminProductPage
    {
        protected global::mojoPortal.Web.UI.mojoPanel mp1;
        protected global::mojoPortal.Web.Controls.CornerRounderTop ctop1;
        protected global::System.Web.UI.WebControls.Panel pnlProduct;
        protected global::mojoPortal.Web.UI.mojoPanel MojoPanel1;
        protected global::System.Web.UI.WebControls.Literal ltrTitle;
        protected global::Telerik.Web.UI.RadAjaxManager RadAjaxManager1;
        protected global::Telerik.Web.UI.RadAjaxLoadingPanel RadAjaxLoadingPanel1;
        protected global::Telerik.Web.UI.RadGrid RadGrid1;
        protected global::mojoPortal.Web.Controls.CornerRounderBottom cbottom1;
    }
}

namespace eStore.UI
{
    public partial class ProductList
    {
        protected global::System.Web.UI.WebControls.Panel pnlProducts;

        protected global::System.Web.UI.WebControls.Panel pnlBreadcrumb;

        protected global::System.Web.UI.WebControls.Literal ltrBreadcrumb;

        protected global::System.Web.UI.WebControls.Literal ltrPageSize;

        protected global::System.Web.UI.WebControls.DropDownList ddlPageSize;

        protected global::mojoPortal.Web.Controls.SiteLabel slSort;

        protected global::System.Web.UI.WebControls.DropDownList ddlSort;

        protected global::System.Web.UI.WebControls.Literal ltrViewMode;

        protected global::System.Web.UI.WebControls.Literal ltrItemsCount;

        protected global::System.Web.UI.WebControls.Panel pnlNoProduct;

        protected global::System.Web.UI.WebControls.Literal ltrInfo;
    }
}

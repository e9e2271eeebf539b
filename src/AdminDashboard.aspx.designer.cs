namespace eStore.UI
{
    public partial class AdminDashboardPage
    {
        protected global::System.Web.UI.WebControls.Literal ltrTitle;
        protected global::System.Web.UI.WebControls.HyperLink lnkCategories;
        protected global::System.Web.UI.WebControls.HyperLink lnkProducts;
        protected global::System.Web.UI.WebControls.HyperLink lnkPointDiscount;
        protected global::System.Web.UI.WebControls.HyperLink lnkResetPoint;
        protected global::System.Web.UI.WebControls.HyperLink lnkOrderHistory;
        protected global::System.Web.UI.WebControls.HyperLink lnkBankList;
        protected global::System.Web.UI.WebControls.HyperLink lnkSales;
    }
}

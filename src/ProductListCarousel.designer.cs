namespace eStore.UI
{
    public partial class ProductListCarousel
    {
        protected global::System.Web.UI.UpdatePanel upItems;
        protected global::mojoPortal.Web.UI.Carousel carousel;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl uljcarousel;
        protected global::System.Web.UI.WebControls.ListView lvItems;
        protected global::System.Web.UI.WebControls.Panel pnlPager;
        protected global::mojoPortal.Web.Controls.SiteLabel lblPager;
        protected global::System.Web.UI.WebControls.DataPager dpItems;
        protected global::System.Web.UI.WebControls.Panel pnlNoProduct;
        protected global::System.Web.UI.WebControls.Literal ltrInfo;
    }
}

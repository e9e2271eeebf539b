namespace eStore.UI
{
    public partial class ProductListCarouselTab
    {
        protected System.Web.UI.WebControls.Literal itemtab;
        protected System.Web.UI.WebControls.PlaceHolder plhitem;
    }
}

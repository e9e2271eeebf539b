namespace eStore.UI
{
    public partial class CartPage
    {
        protected System.Web.UI.WebControls.Repeater rptCartItems;
        protected System.Web.UI.WebControls.Literal litSubTotal;
        protected System.Web.UI.WebControls.HyperLink lnkCheckout;
    }
}

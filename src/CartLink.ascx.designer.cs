namespace eStore.UI.Controls
{
    public partial class CartLink
    {
        protected global::System.Web.UI.WebControls.HyperLink lnkCart;
    }
}

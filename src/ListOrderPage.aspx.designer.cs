namespace eStore.UI
{
    public partial class ListOrderPage
    {
        protected mojoPortal.Web.UI.ModuleTitleControlCustom moduleTitle;
        protected System.Web.UI.WebControls.Literal ltrTitle;
        protected System.Web.UI.WebControls.Repeater rptItems;
    }
}

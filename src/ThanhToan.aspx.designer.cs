namespace eStore.UI
{
    public partial class ThanhToan
    {
        protected System.Web.UI.WebControls.RadioButtonList rblstThanhToan;
        protected mojoPortal.Web.UI.mojoButton btnBack;
        protected mojoPortal.Web.UI.mojoButton btnContinue;
    }
}

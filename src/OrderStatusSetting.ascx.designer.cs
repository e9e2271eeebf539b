namespace eStore.UI.Controls
{
    public partial class OrderStatusSetting
    {
        protected global::System.Web.UI.WebControls.DropDownList ddlStatus;
    }
}

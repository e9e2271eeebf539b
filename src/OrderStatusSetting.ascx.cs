/*
 * A drop-down setting control that lists five order statuses by name, with each status Guid as the
 * item value; GetValue and SetValue pass that Guid as text.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using eStore.Business;
using eStore.Helpers;
using mojoPortal.Web.UI;

namespace eStore.UI.Controls
{
    /// <summary>A picker of the order statuses; its value is the chosen status Guid.</summary>
    public partial class OrderStatusSetting : UserControl, ISettingControl
    {
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            // Items are added in OnInit on every request, so they exist before SetValue or posted
            // data selects one.
            foreach (Guid status in new[] { OrderStatus.OrderStatusNoneGuid, OrderStatus.OrderStatusReceivedGuid,
                OrderStatus.OrderStatusFulfillableGuid, OrderStatus.OrderStatusFulfilledGuid, OrderStatus.OrderStatusCancelledGuid })
            {
                ddlStatus.Items.Add(new ListItem(StoreHelper.GetOrderStatusName(status), status.ToString()));
            }
        }

        public string GetValue()
        {
            return ddlStatus.SelectedValue;
        }

        public void SetValue(string val)
        {
            // val must match an item's value text, which is the Guid's ToString form: lowercase
            // with hyphens.
            ddlStatus.SelectedValue = val;
        }
    }
}

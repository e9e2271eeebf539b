<%@ Control Language="C#" AutoEventWireup="false" Inherits="eStore.UI.Controls.OrderStatusSetting" %>
<asp:DropDownList ID="ddlStatus" runat="server" />

<%@ Control Language="C#" AutoEventWireup="false" Inherits="mojoPortal.Web.UI.eStoreSelectorSetting" %>
<asp:DropDownList ID="ddlModule" runat="server" />

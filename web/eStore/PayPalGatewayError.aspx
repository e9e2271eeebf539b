<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.PayPalGatewayErrorPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnl1" runat="server">
<asp:Label ID="lblError" runat="server" />
</asp:Panel>
<portal:CornerRounderBottom ID="cbottom1" runat="server" />
</asp:Content>

<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.Thankyou" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.Controls" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:mojoPanel ID="mp1" runat="server">
<portal:CornerRounderTop ID="ctop1" runat="server" />
<asp:Panel ID="pnlStoreManager" runat="server">
<portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" Header="<%$ Resources:eStoreResources, ThanhToan %>" />
<portal:mojoPanel ID="MojoPanel1" runat="server">
<p><asp:Literal ID="litThankYou" runat="server" /></p>
<portal:mojoButton ID="btnContinue" runat="server" Text="<%$ Resources:eStoreResources, CartKeepShoppingLink %>" />
</portal:mojoPanel>
</asp:Panel>
<portal:CornerRounderBottom ID="cbottom1" runat="server" />
</portal:mojoPanel>
</asp:Content>

<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/App_MasterPages/layout.Master" Inherits="eStore.UI.ThanhToan" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<h2 class="moduletitle"><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, ThanhToan %>" /></h2>
<asp:RadioButtonList ID="rblstThanhToan" runat="server">
<asp:ListItem Value="0" Selected="True" Text="<%$ Resources:eStoreResources, BankPayMent %>" />
<asp:ListItem Value="1" Text="<%$ Resources:eStoreResources, LocalPayMent %>" />
</asp:RadioButtonList>
<portal:mojoButton ID="btnBack" runat="server" Text="<%$ Resources:eStoreResources, BackButtonLabel %>" />
<portal:mojoButton ID="btnContinue" runat="server" Text="<%$ Resources:eStoreResources, ContinueButton %>" />
</asp:Content>

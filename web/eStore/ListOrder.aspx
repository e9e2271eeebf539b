<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/eStore/layout.Master" Inherits="eStore.UI.ListOrderPage" %>
<%@ Register TagPrefix="portal" Namespace="mojoPortal.Web.UI" Assembly="mojoPortal" %>
<asp:Content ContentPlaceHolderID="mainContent" runat="server">
<portal:ModuleTitleControlCustom ID="moduleTitle" runat="server" />
<div class="modulecontent">
<h3><asp:Literal ID="ltrTitle" runat="server" /></h3>
<asp:Repeater ID="rptItems" runat="server">
<HeaderTemplate><table class="ordergrid"><tr><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, OrderHistoryDateHeader %>" /></th><th><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, CartOrderTotalLabel %>" /></th><th></th></tr></HeaderTemplate>
<ItemTemplate><tr>
<td><%# FormatDateTime(Eval("Completed"), TimeZone, TimeOffset) %></td>
<td><%# Eval("OrderTotal", "{0:N0}") %></td>
<td><a href='<%# FormatOrderLink(Eval("OrderGuid")) %>'><asp:Literal runat="server" Text="<%$ Resources:eStoreResources, OrderHistoryViewDetailLink %>" /></a></td>
</tr></ItemTemplate>
<FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</div>
</asp:Content>
